using System.Windows.Controls;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.UserInterface.Views
{
    /// <summary>
    /// Interaction logic for MainContentView.xaml
    /// </summary>
    public partial class MainContentView : UserControl
    {
        public MainContentView()
        {
            // Builds the tree from MainContentView.xaml. MainContentViewRoot is null until this
            // runs.
            InitializeComponent();
        }
    }
}
