using System.Windows;
using System.Windows.Input;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    /// <summary>
    /// The shell: a title bar with the settings menu, and the main content region. The region
    /// exists as soon as the view model is set, before the view is loaded.
    /// </summary>
    public partial class MainShellView
    {
        public MainShellView(IMainShellViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OnTitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.DragMove();
        }

        private void OnMinimize(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).WindowState = WindowState.Minimized;
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
