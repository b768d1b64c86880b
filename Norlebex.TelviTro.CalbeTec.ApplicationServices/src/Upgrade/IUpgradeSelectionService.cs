using System;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade
{
    /// <summary>
    /// Tells, while someone is subscribed, the attached device, its firmware and whether it can be upgraded.
    /// </summary>
    public interface IUpgradeSelectionService
    {
        event EventHandler UpgradeStateChanged;

        IUpgradableDevice Device { get; }

        Firmware Firmware { get; }

        UpgradeState UpgradeState { get; }

        ISubscription SearchForDevicesAndUpgrades(EventHandler onUpgradeStateChanged);
    }
}
