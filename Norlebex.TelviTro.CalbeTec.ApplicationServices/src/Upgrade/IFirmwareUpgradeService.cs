using System;
using System.Threading.Tasks;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade
{
    public interface IFirmwareUpgradeService
    {
        /// <summary>
        /// Installs the firmware on a task, reporting progress in percent and a message.
        /// </summary>
        Task InstallFirmware(IUpgradableDevice upgradableDevice, Firmware firmware, Action<uint, string> progressAction);
    }
}
