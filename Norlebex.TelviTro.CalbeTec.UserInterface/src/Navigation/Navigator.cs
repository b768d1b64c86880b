/*
 * Each navigation resolves the target screen's view model from the container and hands it the
 * call's arguments through its Initialize method. It then sets that view model as CurrentView on
 * the single main content view model that every method writes to. Initialize shows the search
 * screen before returning that shared object, so it should be called before the object is bound.
 */
using System;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.DeviceAndFirmwareSearch;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Navigation
{
    public class Navigator : INavigator
    {
        /// <summary>
        /// Shared holder whose CurrentView is the screen being shown; every navigation replaces it.
        /// </summary>
        private readonly IMainContentViewModel _mainContentViewModel;
        private readonly IContainer _container;

        public Navigator(IMainContentViewModel mainContentViewModel, IContainer container)
        {
            _mainContentViewModel = mainContentViewModel;
            _container = container;
        }

        public object Initialize()
        {
            NavigateToDeviceAndFirmwareSearch();
            return _mainContentViewModel;
        }

        public void NavigateToDeviceAndFirmwareSearch()
        {
            // The search screen takes no arguments, so it is assigned straight from the container.
            _mainContentViewModel.CurrentView = _container.Resolve<DeviceAndFirmwareSearchViewModel>();
        }

        public void NavigateToUpgrade(IUpgradableDevice upgradableDevice, Firmware firmware)
        {
            var upgradeViewModel = _container.Resolve<UpgradeViewModel>();
            // Initialization comes before the assignment, so anything observing CurrentView never
            // sees an uninitialized upgrade screen.
            upgradeViewModel.Initialize(upgradableDevice, firmware);
            _mainContentViewModel.CurrentView = upgradeViewModel;
        }

        public void NavigateToDeviceUpgraded(IUpgradableDevice upgradableDevice, FirmwareVersion firmwareVersion, bool firmwareWasUpToDate)
        {
            var upgradedViewModel = _container.Resolve<UpgradedViewModel>();
            upgradedViewModel.Initialize(upgradableDevice, firmwareVersion, firmwareWasUpToDate);
            _mainContentViewModel.CurrentView = upgradedViewModel;
        }

        public void NavigateToDeviceUpgradeFailed(IUpgradableDevice upgradableDevice, AggregateException upgradeTaskException)
        {
            var upgradeFailedViewModel = _container.Resolve<UpgradeFailedViewModel>();
            upgradeFailedViewModel.Initialize(upgradableDevice, upgradeTaskException);
            _mainContentViewModel.CurrentView = upgradeFailedViewModel;
        }
    }
}
