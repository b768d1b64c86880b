/*
 * Holds the data of the upgraded screen and watches the device list afterwards. Initialize stores
 * the device, version and up-to-date flag, reads the display name and image, and subscribes to the
 * upgrade selection service's search. Each state change compares the service's current device with
 * the stored one by serial number. When no device is present or the serial number differs, it
 * drops the subscription and goes back to the device and firmware search.
 */
using System;
using System.Windows.Media;
using Norlebex.General.Core;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.TelviTro.CalbeTec.UserInterface.Navigation;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade
{
    /// <summary>
    /// Shows that the device has the firmware version, upgraded or already up to date; when the
    /// device is unplugged or another one is attached it returns to the search.
    /// </summary>
    public class UpgradedViewModel
    {
        private readonly INavigator _navigator;
        private readonly IUpgradeSelectionService _upgradeSelectionService;
        private readonly IDeviceContentService _deviceContentService;
        /// <summary>
        /// Kept only so the search can be cancelled when leaving this screen.
        /// </summary>
        private ISubscription _subscription;

        public UpgradedViewModel(INavigator navigator, IUpgradeSelectionService upgradeSelectionService, IDeviceContentService deviceContentService)
        {
            _navigator = Guard.ArgumentNotNull(navigator, nameof(navigator));
            _upgradeSelectionService = Guard.ArgumentNotNull(upgradeSelectionService, nameof(upgradeSelectionService));
            _deviceContentService = Guard.ArgumentNotNull(deviceContentService, nameof(deviceContentService));
        }

        public string DeviceName { get; private set; }

        public ImageSource DeviceImage { get; private set; }

        public FirmwareVersion FirmwareVersion { get; private set; }

        public bool FirmwareWasUpToDate { get; private set; }

        public IUpgradableDevice Device { get; private set; }

        /// <summary>
        /// These properties raise no change notifications, so they must be set here before the view
        /// reads them.
        /// </summary>
        public void Initialize(IUpgradableDevice upgradableDevice, FirmwareVersion firmwareVersion, bool firmwareWasUpToDate)
        {
            Device = upgradableDevice;
            FirmwareVersion = firmwareVersion;
            FirmwareWasUpToDate = firmwareWasUpToDate;
            DeviceName = _deviceContentService.GetDeviceName();
            DeviceImage = _deviceContentService.GetDeviceImage();
            _subscription = _upgradeSelectionService.SearchForDevicesAndUpgrades(OnUpgradeStateChanged);
        }

        private void OnUpgradeStateChanged(object sender, EventArgs eventArgs)
        {
            // The comparison is by serial number, not by object. A new object for the same device,
            // for example "A" reported again as "A", keeps this screen; "A" replaced by "B" leaves
            // it.
            if (_upgradeSelectionService.Device == null || _upgradeSelectionService.Device.SerialNumber != Device.SerialNumber)
            {
                // Unsubscribing first stops further state changes from navigating a second time.
                _subscription.Unsubscribe();
                _navigator.NavigateToDeviceAndFirmwareSearch();
            }
        }
    }
}
