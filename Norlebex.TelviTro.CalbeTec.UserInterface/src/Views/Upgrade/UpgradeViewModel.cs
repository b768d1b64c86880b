/*
 * Runs one firmware installation and shows its progress on the dispatcher thread. Initialize reads
 * the device name and image, turns on the shutdown confirmation, and starts InstallFirmware. Each
 * progress callback is sent to the dispatcher. When the install task ends, whether it succeeded or
 * failed, OnInstalled is also sent to the dispatcher. There it allows shutdown again and navigates
 * to the failed or the upgraded screen.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Threading;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Threading;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.DeviceDisplayDatabase;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade;
using Norlebex.TelviTro.CalbeTec.UserInterface.Navigation;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade
{
    /// <summary>
    /// Installs the firmware and shows its progress; closing the window meanwhile asks for
    /// confirmation. Afterwards it goes to the upgraded or the upgrade failed screen.
    /// </summary>
    public class UpgradeViewModel : INotifyPropertyChanged
    {
        private readonly IFirmwareUpgradeService _firmwareUpgradeService;
        private readonly INavigator _navigator;
        private readonly IShutdownController _shutdownController;
        private readonly IDeviceContentService _deviceContentService;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Updated only on the dispatcher through OnProgress, so bindings always see changes on the
        /// UI thread.
        /// </summary>
        private uint _progress;
        private string _message;

        public UpgradeViewModel(IFirmwareUpgradeService firmwareUpgradeService, INavigator navigator, IShutdownController shutdownController, IDeviceContentService deviceContentService, IDispatcher dispatcher)
        {
            _firmwareUpgradeService = Guard.ArgumentNotNull(firmwareUpgradeService, nameof(firmwareUpgradeService));
            _navigator = Guard.ArgumentNotNull(navigator, nameof(navigator));
            _shutdownController = Guard.ArgumentNotNull(shutdownController, nameof(shutdownController));
            _deviceContentService = Guard.ArgumentNotNull(deviceContentService, nameof(deviceContentService));
            _dispatcher = Guard.ArgumentNotNull(dispatcher, nameof(dispatcher));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DeviceName { get; private set; }

        public ImageSource DeviceImage { get; private set; }

        /// <summary>
        /// Percent done.
        /// </summary>
        public uint Progress
        {
            get { return _progress; }
            private set { PropertyChanged.ChangeAndNotify(ref _progress, value, this, nameof(Progress)); }
        }

        public string Message
        {
            get { return _message; }
            private set { PropertyChanged.ChangeAndNotify(ref _message, value, this, nameof(Message)); }
        }

        /// <summary>
        /// Call this once per upgrade. The confirmation must be active before installing starts, so
        /// that closing the window during the install is always asked about.
        /// </summary>
        public void Initialize(IUpgradableDevice upgradableDevice, Firmware firmware)
        {
            DeviceName = _deviceContentService.GetDeviceName();
            DeviceImage = _deviceContentService.GetDeviceImage();
            _shutdownController.VerifyShutdown();
            // ContinueWith runs for both success and fault. The task is passed on so that
            // OnInstalled can check IsFaulted; the continuation itself may run on any thread,
            // hence the BeginInvoke.
            _firmwareUpgradeService.InstallFirmware(upgradableDevice, firmware, OnProgress)
                .ContinueWith(task => _dispatcher.BeginInvoke(new Action(() => OnInstalled(task, upgradableDevice, firmware)), DispatcherPriority.Normal));
        }

        /// <summary>
        /// Runs on the installing thread.
        /// </summary>
        private void OnProgress(uint progress, string message)
        {
            // Progress and message are set in one dispatched action, so the view never shows a
            // percentage with the previous step's text.
            _dispatcher.BeginInvoke(new Action(() =>
            {
                Progress = progress;
                Message = message;
            }), DispatcherPriority.Normal);
        }

        private void OnInstalled(Task task, IUpgradableDevice upgradableDevice, Firmware firmware)
        {
            // Shutdown is allowed before navigating, so the next screen starts without the
            // confirmation.
            _shutdownController.AllowShutdown();
            if (task.IsFaulted)
            {
                // The task's AggregateException is passed to the failed screen as it is.
                _navigator.NavigateToDeviceUpgradeFailed(upgradableDevice, task.Exception);
            }
            else
            {
                _navigator.NavigateToDeviceUpgraded(upgradableDevice, firmware.Version, false);
            }
        }
    }
}
