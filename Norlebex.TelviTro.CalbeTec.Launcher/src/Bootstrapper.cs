/*
 * Starts the desktop application. It builds the log facilities from the "LogConfiguration" section
 * of the config file and creates a dependency injection container. It then fills the container
 * with logging, workflow, translation, UI and module registrations, resolves the App and its shell
 * window, and runs the WPF message loop until that window closes. The language setting is
 * validated and saved during setup, and saved again on every later language change. The two nested
 * using blocks in Run dispose the container first and the log manager last, after the message loop
 * has ended.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using Norlebex.TelviTro.CalbeTec.ApplicationServices;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Localization;
using Norlebex.TelviTro.CalbeTec.Launcher.Configuration;
using Norlebex.TelviTro.CalbeTec.Launcher.Container;
using Norlebex.TelviTro.CalbeTec.Launcher.Infrastructure;
using Norlebex.TelviTro.CalbeTec.Launcher.Localization;
using Norlebex.TelviTro.CalbeTec.Launcher.Logging;
using Norlebex.TelviTro.CalbeTec.Launcher.Settings;
using Norlebex.TelviTro.CalbeTec.UserInterface;
using Norlebex.General.Core;
using Norlebex.General.Core.Logging;
using Norlebex.General.Core.Threading;
using Norlebex.General.IoC;
using Norlebex.General.Logging;
using Norlebex.General.Logging.Config;
using Norlebex.General.Logging.Infrastructure;
using Norlebex.General.Logging.LogWriters;
using Norlebex.General.Presentation.Infrastructure;
using Norlebex.General.Presentation.Localization;
using Norlebex.General.Presentation.Threading;
using IDependencyInjectionContainer = Norlebex.General.IoC.IDependencyInjectionContainer;

namespace Norlebex.TelviTro.CalbeTec.Launcher
{
    public class Bootstrapper
    {
        /// <summary>
        /// Not null-checked, unlike the factory and environment; translation setup reads,
        /// overwrites and saves it.
        /// </summary>
        private readonly Settings.ISettings _settings;
        private readonly Theme _theme;
        private readonly IContainerFactory _containerFactory;
        private readonly InfrastructureEnvironment _infrastructureEnvironment;

        public Bootstrapper(IContainerFactory containerFactory, InfrastructureEnvironment infrastructureEnvironment, ISettings settings, Theme theme)
        {
            _settings = settings;
            _theme = theme;
            _containerFactory = Guard.ArgumentNotNull(containerFactory, "containerFactory");
            _infrastructureEnvironment = Guard.ArgumentNotNull(infrastructureEnvironment, "infrastructureEnvironment");
        }

        /// <summary>
        /// Blocks inside application.Run until the shell window closes. Only then are the container
        /// and, after it, the logging facilities disposed.
        /// </summary>
        public void Run()
        {
            using (var logging = CreateLogging())
            {
                using (var container = _containerFactory.CreateContainer())
                {
                    ConfigureContainer(container, logging);
                    CreateAndRunApplication(container);
                }
            }
        }

        private LogFacilitiesManager CreateLogging()
        {
            var logFacilitiesManager = new LogFacilitiesManager(_infrastructureEnvironment.GetLogDirectory(), new NameAdjuster());
            // The config file must hold a LogConfiguration section of this type. A section of
            // another type fails the cast; a missing one yields null, and the Configure call below
            // then fails.
            var logConfigSection = (LogConfigurationSection) ConfigurationManager.GetSection("LogConfiguration");
            logConfigSection.Configure(logFacilitiesManager);
            return logFacilitiesManager;
        }

        private void CreateAndRunApplication(IDependencyInjectionContainer container)
        {
            // Resolved through the container rather than constructed directly, so the App
            // constructor, and with it InitializeComponent, runs here.
            var application = container.Resolve<App>();
            // Has to be set before Run below, because Run raises OnStartup, which reads Theme to
            // choose the resource dictionary.
            application.Theme = _theme;

            Window window = container.Resolve<WindowFactory>().CreateShellWindow();
            application.MainWindow = window;
            // With this mode, closing the shell window ends application.Run, which hands control
            // back to the using blocks in Run.
            application.ShutdownMode = ShutdownMode.OnMainWindowClose;
            application.Run(window);
        }

        private void ConfigureContainer(IDependencyInjectionContainer container, LogFacilitiesManager logFacilitiesManager)
        {
            // Tells the container which attribute marks a named dependency and reads the instance
            // name from its InstanceName.
            container.RegisterNamedDependencyAttribute<NamedDependencyAttribute>(a => a.InstanceName);
            // The lambda ignores its second argument and always yields the attribute's
            // ExplicitName.
            container.RegisterTypeBasedDependencyAttribute<LogServiceNameAttribute>((a, b) => a.ExplicitName);

            // Runs every registration step, in this fixed order, on the one container. The module
            // steps at the end register a connector for the module's IContainer and then let the
            // module's own ContainerConfigurator register through a ContainerRegistration wrapper.
            ConfigureLoggingInfrastructure(container, logFacilitiesManager);
            ConfigureWorkflowInfrastructure(container);
            ConfigureTranslationInfrastructure(container);
            ConfigureUiInfrastructure(container);
            ConfigurePlatformTasks(container);
            ConfigurePlatformUserInterface(container);
            ConfigureApplicationServices(container);
            ConfigureUserInterface(container);
        }

        private static void ConfigureUiInfrastructure(IDependencyInjectionContainer container)
        {
            // CurrentDispatcher belongs to the calling thread. This runs on the STA Main thread
            // that later calls application.Run, so the registered dispatcher is the UI thread's.
            container.RegisterSingletonInstance<IDispatcher>(new DispatcherAdapter(Dispatcher.CurrentDispatcher));
        }

        private static void ConfigureApplicationServices(IDependencyInjectionContainer container)
        {
            container.RegisterSingleton<ApplicationServices.Infrastructure.IContainer, Connectors.ApplicationServices.Infrastructure.Container>();
            new ApplicationServices.ContainerConfigurator().Configure(new Connectors.ApplicationServices.Infrastructure.ContainerRegistration(container));
        }

        private static void ConfigureWorkflowInfrastructure(IDependencyInjectionContainer container)
        {
            // The workflow helpers take the UI framework's container interface, so the container
            // is wrapped in an adapter. BackgroundTasksLogService becomes the log for background
            // tasks.
            var containerAdapter = new Connectors.UiFramework.Infrastructure.DependencyInjectionContainerAdapter(container);
            ServiceInfrastructureHelper.RegisterBackgroundTasksService<BackgroundTasksLogService>(containerAdapter);
            ServiceInfrastructureHelper.RegisterWorkflowInfrastructure(containerAdapter);
        }

        private void ConfigurePlatformUserInterface(IDependencyInjectionContainer container)
        {
            container.RegisterType<Platform.UserInterface.IWindowResourceProvider, UserInterface.WindowResourceProvider>();
            container.RegisterSingleton<Platform.UserInterface.Infrastructure.IContainer, Connectors.Platform.UserInterface.Container>();
            // The same InfrastructureEnvironment that supplies the log directory and localization
            // assembly names serves the platform UI as its environment.
            container.RegisterSingletonInstance<Platform.UserInterface.Infrastructure.IUserInterfaceEnvironment>(_infrastructureEnvironment);
            new Platform.UserInterface.ContainerConfigurator().Configure(new Connectors.Platform.UserInterface.ContainerRegistration(container));
        }

        private static void ConfigurePlatformTasks(IDependencyInjectionContainer container)
        {
            container.RegisterSingleton<Platform.Tasks.Infrastructure.IContainer, Connectors.Platform.Tasks.Container>();
            new Platform.Tasks.ContainerConfigurator().Configure(new Connectors.Platform.Tasks.ContainerRegistration(container));
        }

        private static void ConfigureUserInterface(IDependencyInjectionContainer container)
        {
            container.RegisterSingleton<UserInterface.Infrastructure.IContainer, Connectors.UserInterface.Infrastructure.Container>();
            new UserInterface.ContainerConfigurator().Configure(new Connectors.UserInterface.Infrastructure.ContainerRegistration(container));
        }

        private void ConfigureTranslationInfrastructure(IDependencyInjectionContainer container)
        {
            // Translations come from the assemblies whose names the environment lists.
            ITranslationProviderControl translationProviderControl = LocalizationHelper.CreateTranslationProvider(_infrastructureEnvironment.GetLocalizationAssemblyNames());
            ITranslationManager translationManager = new TranslationManager(translationProviderControl, new EnumLocalizationKeyProvider());

            ILanguageService languageService = new LanguageService();
            // An unsupported or missing language is replaced by the service's choice and saved
            // before use, so the CultureInfo constructor below only gets the validated name.
            _settings.Language = languageService.GetValidLanguageOrDefault(_settings.Language);
            _settings.Save();

            translationManager.ChangeLanguage(new CultureInfo(_settings.Language));
            // Subscribed after the initial ChangeLanguage, so the startup switch is not saved a
            // second time. Each later switch stores the new culture name.
            translationManager.LanguageChanged += (sender, args) =>
                {
                    _settings.Language = translationManager.Language.Name;
                    _settings.Save();
                };

            container.RegisterSingletonInstance(translationManager);
            container.RegisterSingletonInstance(languageService);
            // The same manager object is registered both as a singleton and as the
            // ITranslationProvider.
            container.RegisterExternallyControlledInstance<ITranslationProvider>(translationManager);
        }

        private void ConfigureLoggingInfrastructure(IDependencyInjectionContainer container, LogFacilitiesManager logFacilitiesManager)
        {
            // One LogFacilitiesManager object serves all four interfaces. The using block in Run
            // disposes it, after the container.
            container.RegisterExternallyControlledInstance<ILogFacilitiesManager>(logFacilitiesManager);
            container.RegisterExternallyControlledInstance<IGlobalLogConfiguration>(logFacilitiesManager);
            container.RegisterExternallyControlledInstance<ILogFolderProvider>(logFacilitiesManager);
            container.RegisterExternallyControlledInstance<ILogFacilitiesManagerConfiguration>(logFacilitiesManager);
            // Maps ILogService to NamedLogService, whose Initialize(name) must run before any of
            // its members are used.
            container.RegisterNamedInitializationMapping<ILogService, NamedLogService>();
        }

        /// <summary>
        /// Shortens category names. For example, "Norlebex.TelviTro.Launcher" becomes "Launcher".
        /// Only the first matching prefix is removed.
        /// </summary>
        private class NameAdjuster : ICategoryNameAdjuster
        {
            public string AdjustCategoryName(string categoryName)
            {
                // A null category always maps to the fixed name "CalbeTec".
                if (categoryName == null)
                {
                    return "CalbeTec";
                }

                // Prefixes are tried in array order. For example, "Norlebex.Chinook.Tasks.Runner"
                // becomes "Tasks.Runner"; a name with neither prefix is returned unchanged.
                foreach (string toRemove in new[] {"Norlebex.Chinook.", "Norlebex.TelviTro."})
                {
                    if (categoryName.StartsWith(toRemove))
                    {
                        return categoryName.Substring(toRemove.Length);
                    }
                }

                return categoryName;
            }
        }
    }
}
