/*
 * Holds what the main shell view binds to: the region manager, the user interface environment and
 * the settings view model, all supplied by the container through the constructor.
 */
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Composite;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    public class MainShellViewModel : IMainShellViewModel
    {
        private readonly IRegionManager _regionManager;
        private readonly IUserInterfaceEnvironment _userInterfaceEnvironment;

        public MainShellViewModel(IRegionManager regionManager, IUserInterfaceEnvironment userInterfaceEnvironment, ISettingsViewModel settings)
        {
            // Settings is stored as passed, while the other two arguments go through
            // Guard.ArgumentNotNull.
            Settings = settings;
            _regionManager = Guard.ArgumentNotNull(regionManager, "regionManager");
            _userInterfaceEnvironment = Guard.ArgumentNotNull(userInterfaceEnvironment, "userInterfaceEnvironment");
        }

        public IRegionManager RegionManager => _regionManager;

        public IUserInterfaceEnvironment UserInterfaceEnvironment => _userInterfaceEnvironment;

        public ISettingsViewModel Settings { get; }
    }
}
