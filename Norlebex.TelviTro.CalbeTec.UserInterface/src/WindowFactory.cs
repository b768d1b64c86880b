/*
 * Builds the application's one shell window and wires it up. The main shell view becomes its
 * content, and the main content is added once that view has loaded. The window's Closing is
 * forwarded to the application event bus, and translation settings are attached to the window.
 * When the native window is created, a per-monitor DPI hook is installed and later disposed after
 * the window has closed. WindowResourceProvider separately supplies the locations of the dialog
 * and message box resource dictionaries.
 */
using Norlebex.TelviTro.Platform.Library.Presentation.DpiScaling;
using Norlebex.TelviTro.Platform.UserInterface;
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;
using Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Localization;
using Norlebex.General.Presentation.Windows;
using Norlebex.General.Presentation.Windows.DpiScaling;
using System;
using System.ComponentModel;
using System.Windows;
using IContainer = Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure.IContainer;

namespace Norlebex.TelviTro.CalbeTec.UserInterface
{
    public class WindowFactory
    {
        private readonly IPerMonitorWindowScalerFactory _perMonitorWindowScalerFactory;
        private readonly ITranslationManager _translationManager;

        private readonly IContainer _container;
        private readonly IUserInterfaceEnvironment _environment;
        /// <summary>
        /// This field is set once by CreateShellWindow, and OnSourceInitialized also uses it to
        /// attach and detach handlers.
        /// </summary>
        private ChromeWindow _shellWindow;

        public WindowFactory(IContainer container, IUserInterfaceEnvironment environment, IPerMonitorWindowScalerFactory perMonitorWindowScalerFactory, ITranslationManager translationManager)
        {
            _container = Guard.ArgumentNotNull(container, "container");
            _environment = Guard.ArgumentNotNull(environment, "environment");
            _perMonitorWindowScalerFactory = Guard.ArgumentNotNull(perMonitorWindowScalerFactory, "perMonitorWindowScalerFactory");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
        }

        public Window CreateShellWindow()
        {
            // A second call throws because the factory tracks one shell window only, and its
            // handlers refer to _shellWindow.
            if (_shellWindow != null)
            {
                throw new InvalidOperationException("Shell window already created!");
            }

            var mainShellView = _container.Resolve<MainShellView>();
            // The view controller is resolved and initialized on Loaded, not here. The main
            // content region is therefore filled only after the shell view has loaded.
            mainShellView.Loaded += delegate
            {
                var viewController = _container.Resolve<ViewController>();
                viewController.Initialize();
            };

            // Width and height equal the minimums, and CanMinimize does not allow resizing, so the
            // window opens and stays at 760 by 400 unless code changes its size.
            _shellWindow = new ApplicationWindow
            {
                WindowStyle = WindowStyle.None,
                WindowState = WindowState.Normal,
                Content = mainShellView,
                MinWidth = 760,
                MinHeight = 400,
                Width = 760,
                Height = 400,
                Title = _environment.ApplicationName,
                ResizeMode = ResizeMode.CanMinimize,
            };

            // SourceInitialized is raised once the window has its native handle, which the DPI
            // hook needs.
            _shellWindow.SourceInitialized += OnSourceInitialized;
            // The window's own CancelEventArgs reaches the bus, so a MainWindowClosing subscriber
            // that sets Cancel keeps the shell open.
            _shellWindow.Closing += _container.Resolve<IApplicationEventBus>().RaiseMainWindowClosing;

            // The language is read from the translation manager once, here at creation, and
            // attached to the window together with the translation provider.
            TranslationContext.SetLanguage(_shellWindow, _translationManager.Language);
            TranslationContext.SetTranslationProvider(_shellWindow, _translationManager);

            return _shellWindow;
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            var window = (Window)sender;
            var hwndSource = HwndSource.From(window);
            // The hook is built from this window's source and a new scaler from the factory, and
            // is initialized immediately.
            IDpiChangedWindowsMessageHook dpiChangedWindowsMessageHook = _perMonitorWindowScalerFactory.CreateDpiChangedWindowsMessageHook(hwndSource, _perMonitorWindowScalerFactory.Create());

            dpiChangedWindowsMessageHook.Initialize();

            // The hook is disposed once the shell has closed, not while closing, which can be
            // cancelled; this handler unsubscribes itself so it runs once.
            _shellWindow.Closed += (ignored1, ignored2) => _perMonitorWindowScalerFactory.Dispose(dpiChangedWindowsMessageHook);
            _shellWindow.SourceInitialized -= OnSourceInitialized;
        }
    }

    /// <summary>
    /// Gives the XAML resource dictionaries for dialog and message box windows as component paths
    /// inside the CalbeTec.UserInterface assembly. Each provider instance builds these URIs once.
    /// </summary>
    public class WindowResourceProvider : IWindowResourceProvider
    {
        public Uri DialogWindowResources { get; } = new Uri("CalbeTec.UserInterface;component/UiResources/VisualResources/NorlebexControls/DialogWindow.xaml", UriKind.RelativeOrAbsolute);

        public Uri MessageBoxWindowResources { get; } = new Uri("CalbeTec.UserInterface;component/UiResources/VisualResources/NorlebexControls/MessageBoxWindow.xaml", UriKind.RelativeOrAbsolute);
    }
}
