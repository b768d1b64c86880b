/*
 * Drives the search screen from the upgrade selection service. The constructor subscribes last.
 * Each notification queues Update on the UI thread, and Update reads the service's current state.
 * Update then either unsubscribes and goes to the upgraded screen, or refreshes the device name,
 * image, no-firmware flag, state and the upgrade command. Upgrade reads the device and the
 * firmware, unsubscribes, then navigates. Those two paths are the only places the subscription
 * ends, so the search stays open until one of them runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Commands;
using Norlebex.General.Presentation.Threading;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.TelviTro.CalbeTec.UserInterface.Navigation;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.DeviceAndFirmwareSearch
{
    /// <summary>
    /// The first screen: searches for the attached device and its firmware. With one device and
    /// newer firmware it offers the upgrade; a device that is up to date goes to the upgraded screen.
    /// </summary>
    public class DeviceAndFirmwareSearchViewModel : INotifyPropertyChanged
    {
        private readonly IUpgradeSelectionService _upgradeSelectionService;
        private readonly IDeviceContentService _deviceContentService;
        private readonly INavigator _navigator;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Set last in the constructor and kept so that Update or Upgrade can end the search when
        /// the screen is left.
        /// </summary>
        private readonly ISubscription _subscription;
        /// <summary>
        /// Holds the default value of SearchState until the first Update assigns it.
        /// </summary>
        private SearchState _state;
        private bool _noFirmwareAvailable;
        private string _deviceName;
        private ImageSource _deviceImage;

        public DeviceAndFirmwareSearchViewModel(IUpgradeSelectionService upgradeSelectionService, IDeviceContentService deviceContentService, INavigator navigator, IDispatcher dispatcher)
        {
            _upgradeSelectionService = Guard.ArgumentNotNull(upgradeSelectionService, nameof(upgradeSelectionService));
            _deviceContentService = Guard.ArgumentNotNull(deviceContentService, nameof(deviceContentService));
            _navigator = Guard.ArgumentNotNull(navigator, nameof(navigator));
            _dispatcher = Guard.ArgumentNotNull(dispatcher, nameof(dispatcher));
            // CanExecute depends on State; Update raises CanExecuteChanged after it sets State, so
            // bound buttons check it again.
            UpgradeCommand = new Command(o => Upgrade(), o => State == SearchState.ReadyToUpgrade);
            // Subscribing comes last, so the other fields and the command already exist when a
            // notification arrives.
            _subscription = _upgradeSelectionService.SearchForDevicesAndUpgrades(OnUpgradeStateChanged);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SearchState State
        {
            get { return _state; }
            private set { PropertyChanged.ChangeAndNotify(ref _state, value, this, nameof(State)); }
        }

        /// <summary>
        /// True when the one attached device has no firmware in the store.
        /// </summary>
        public bool NoFirmwareAvailable
        {
            get { return _noFirmwareAvailable; }
            private set { PropertyChanged.ChangeAndNotify(ref _noFirmwareAvailable, value, this, nameof(NoFirmwareAvailable)); }
        }

        public string DeviceName
        {
            get { return _deviceName; }
            private set { PropertyChanged.ChangeAndNotify(ref _deviceName, value, this, nameof(DeviceName)); }
        }

        public ImageSource DeviceImage
        {
            get { return _deviceImage; }
            private set { PropertyChanged.ChangeAndNotify(ref _deviceImage, value, this, nameof(DeviceImage)); }
        }

        public ICommand UpgradeCommand { get; }

        /// <summary>
        /// Runs on the detection thread; the screen is updated on the UI thread.
        /// </summary>
        private void OnUpgradeStateChanged(object sender, EventArgs e)
        {
            // BeginInvoke queues Update and does not wait for it. Several quick changes queue
            // several updates, and each one reads the service's state at the time it runs rather
            // than at the time of the event.
            _dispatcher.BeginInvoke(new Action(Update), DispatcherPriority.Normal);
        }

        private void Update()
        {
            // The state is read once, so every decision below uses the same value.
            var upgradeState = _upgradeSelectionService.UpgradeState;
            if (upgradeState == UpgradeState.UpgradeNotNecessary)
            {
                // The device is read before unsubscribing, because the service reports the device
                // only while someone is subscribed, and Unknown also covers not searching.
                var device = _upgradeSelectionService.Device;
                _subscription.Unsubscribe();
                _navigator.NavigateToDeviceUpgraded(device, device.FirmwareVersion, true);
                // Returns without touching the bound properties, because this screen is being
                // left.
                return;
            }

            // Only these two states mean one device was found; under MultipleDevicesDetected or
            // Unknown, for example, the name and the image become null.
            var hasOneDevice = upgradeState == UpgradeState.UpgradeAvailable || upgradeState == UpgradeState.NoUpgradeAvailable;
            DeviceName = hasOneDevice ? _deviceContentService.GetDeviceName() : null;
            DeviceImage = hasOneDevice ? _deviceContentService.GetDeviceImage() : null;
            // True only for NoUpgradeAvailable, so the flag clears as soon as the state moves to
            // any other value.
            NoFirmwareAvailable = upgradeState == UpgradeState.NoUpgradeAvailable;
            // UpgradeAvailable maps to ReadyToUpgrade and MultipleDevicesDetected maps to
            // MultipleDeviceDetected; any other state, including NoUpgradeAvailable and Unknown,
            // maps to Searching.
            State = upgradeState == UpgradeState.UpgradeAvailable ? SearchState.ReadyToUpgrade
                : upgradeState == UpgradeState.MultipleDevicesDetected ? SearchState.MultipleDeviceDetected
                : SearchState.Searching;
            ((Command)UpgradeCommand).RaiseCanExecuteChanged();
        }

        private void Upgrade()
        {
            // Runs only through UpgradeCommand, whose condition requires ReadyToUpgrade. The
            // device and the firmware are read before unsubscribing, for the same reason as in
            // Update.
            var device = _upgradeSelectionService.Device;
            var firmware = _upgradeSelectionService.Firmware;
            // Unsubscribing comes before navigating; the navigator receives the values read above.
            _subscription.Unsubscribe();
            _navigator.NavigateToUpgrade(device, firmware);
        }
    }
}
