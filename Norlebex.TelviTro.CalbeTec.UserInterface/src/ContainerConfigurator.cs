/*
 * Registers the user interface's controllers, view models and shared services with the container,
 * and builds the region manager that places views into Selector, ItemsControl and ContentControl
 * hosts. Configure does the region setup first and then the type mappings. Types registered here
 * are resolved later through the container, for example by MainShellViewModel, ViewController and
 * WindowFactory.
 */
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure;
using Norlebex.TelviTro.CalbeTec.UserInterface.Navigation;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.About;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.Eula;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.UserGuide;
using Norlebex.General.Presentation.Composite;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Norlebex.TelviTro.CalbeTec.UserInterface
{
    public class ContainerConfigurator : IContainerConfigurator
    {
        public void Configure(IContainerRegistration containerRegistration)
        {
            ConfigureRegionManager(containerRegistration);

            // Views
            containerRegistration.RegisterType<IAboutViewController, AboutViewController>();
            containerRegistration.RegisterType<IEulaViewController, EulaViewController>();
            containerRegistration.RegisterType<IUserGuideController, UserGuideController>();

            // Platform
            containerRegistration.RegisterType<ISettingsViewModel, SettingsViewModel>();
            containerRegistration.RegisterType<IAboutViewModel, AboutViewModel>();
            containerRegistration.RegisterType<IMainShellViewModel, MainShellViewModel>();            
            // These four use RegisterSingleton, unlike the view models above. WindowFactory hooks
            // the shell's Closing into the IApplicationEventBus it resolves, so a
            // MainWindowClosing subscriber sees that close only if it gets the same bus instance.
            containerRegistration.RegisterSingleton<IApplicationEventBus, ApplicationEventBus>();
            containerRegistration.RegisterSingleton<IMainContentViewModel, MainContentViewModel>();            
            containerRegistration.RegisterSingleton<INavigator, Navigator>();
            containerRegistration.RegisterSingleton<IShutdownController, ShutdownController>();
        }

        private static void ConfigureRegionManager(IContainerRegistration containerRegistration)
        {
            var regionAdapterMappings = new RegionAdapterMappings();
            // Selector derives from ItemsControl, so it has its own entry next to the ItemsControl
            // mapping.
            regionAdapterMappings.RegisterMapping(typeof(Selector), new SelectorRegionAdapter());
            regionAdapterMappings.RegisterMapping(typeof(ItemsControl), new ItemsControlRegionAdapter());
            regionAdapterMappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter());

            // One RegionManager is built with these mappings and registered as an instance.
            // MainShellViewModel and ViewController then receive this object, and ViewController
            // reads the MainContent region from it.
            containerRegistration.RegisterSingletonInstance<IRegionManager>(new RegionManager(regionAdapterMappings));
        }
    }
}
