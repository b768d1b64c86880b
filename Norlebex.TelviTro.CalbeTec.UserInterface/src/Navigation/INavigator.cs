/*
 * Contract for switching the main content between the search, upgrade, upgraded and upgrade-failed
 * screens, each call carrying the device and data that screen needs.
 */
using System;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Navigation
{
    public interface INavigator
    {
        /// <summary>
        /// Returns the object to host as main content after the first screen is set.
        /// </summary>
        object Initialize();

        void NavigateToDeviceAndFirmwareSearch();

        void NavigateToUpgrade(IUpgradableDevice upgradableDevice, Firmware firmware);

        void NavigateToDeviceUpgraded(IUpgradableDevice upgradableDevice, FirmwareVersion firmwareVersion, bool firmwareWasUpToDate);

        void NavigateToDeviceUpgradeFailed(IUpgradableDevice upgradableDevice, AggregateException upgradeTaskException);
    }
}
