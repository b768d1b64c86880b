using System.Windows.Controls;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    /// <summary>
    /// Interaction logic for MainContentView.xaml
    /// </summary>
    public partial class MainContentView : UserControl
    {
        public MainContentView(IMainContentViewModel viewModel)
        {
            // Builds the tree from MainContentView.xaml. MainContentViewRoot is null until this
            // runs.
            InitializeComponent();
            // The screen shown is the view model's CurrentView, through the data templates.
            DataContext = viewModel;
        }
    }
}
