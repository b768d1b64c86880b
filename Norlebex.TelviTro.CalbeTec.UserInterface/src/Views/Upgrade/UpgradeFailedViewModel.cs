/*
 * View model for the screen shown after a device upgrade fails. The constructor starts a device
 * and upgrade search and keeps its subscription until the user retries or the watched device
 * changes. Both paths unsubscribe and navigate back to device and firmware search. Initialize
 * should run before the first state change, because OnUpgradeStateChanged reads
 * Device.SerialNumber.
 */
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.General.Presentation.Commands;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.TelviTro.CalbeTec.UserInterface.Navigation;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade
{
    public class UpgradeFailedViewModel
    {
        private readonly INavigator _navigator;
        private readonly IUpgradeSelectionService _upgradeSelectionService;
        private readonly ISubscription _subscription;
        private readonly IDeviceContentService _deviceContentService;

        public UpgradeFailedViewModel(INavigator navigator, IUpgradeSelectionService upgradeSelectionService, IDeviceContentService deviceContentService)
        {
            _navigator = navigator;
            _upgradeSelectionService = upgradeSelectionService;
            _deviceContentService = deviceContentService;
            _subscription = _upgradeSelectionService.SearchForDevicesAndUpgrades(OnUpgradeStateChanged);
            TryAgainCommand = new Command(TryAgain);
        }

        /// <summary>
        /// Read from the content service on every get and never cached.
        /// </summary>
        public ImageSource DeviceImage => _deviceContentService.GetDeviceImage();

        public string DeviceName => _deviceContentService.GetDeviceName();

        public ICommand TryAgainCommand { get; }

        public IUpgradableDevice Device { get; private set; }

        public void Initialize(IUpgradableDevice upgradableDevice, AggregateException upgradeTaskException)
        {
            Device = upgradableDevice;
        }

        private void TryAgain(object o)
        {
            // Unsubscribing first stops the callback registered in the constructor before
            // navigation begins.
            _subscription.Unsubscribe();
            _navigator.NavigateToDeviceAndFirmwareSearch();
        }

        /// <summary>
        /// Retries when the service reports no device, or one whose serial number differs from the
        /// device given to Initialize. For example, the device passed to Initialize has serial A
        /// and the service now reports B, so the screen returns to search.
        /// </summary>
        private void OnUpgradeStateChanged(object sender, EventArgs eventArgs)
        {
            if (_upgradeSelectionService.Device == null || _upgradeSelectionService.Device.SerialNumber != Device.SerialNumber)
            {
                TryAgain(null);
            }
        }
    }
}
