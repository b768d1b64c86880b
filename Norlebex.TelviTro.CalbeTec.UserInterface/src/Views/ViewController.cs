/*
 * Fills the shell's main content region, and runs from the shell view's Loaded handler in
 * WindowFactory. Initialize first initializes the navigator. It then resolves a MainContentView,
 * adds it to the MainContent region and activates it there.
 */
using Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure;
using Norlebex.TelviTro.CalbeTec.UserInterface.Navigation;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Composite;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    public class ViewController
    {
        private readonly IRegionManager _regionManager;
        private readonly IContainer _container;

        public ViewController(IRegionManager regionManager, IContainer container)
        {
            _regionManager = Guard.ArgumentNotNull(regionManager, "regionManager");
            _container = Guard.ArgumentNotNull(container, "container");
        }

        public void Initialize()
        {
            AddMainContent();
        }

        private void AddMainContent()
        {
            // This runs before MainContentView is resolved, so the navigator is already
            // initialized when the main content view is built.
            _container.Resolve<INavigator>().Initialize();

            var mainContent = _container.Resolve<MainContentView>();

            IRegion mainContentRegion = _regionManager.Regions[RegionNames.MainContent];
            mainContentRegion.Add(mainContent);

            mainContentRegion.Activate(mainContent);
        }
    }
}
