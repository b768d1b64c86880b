using System.Windows;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade
{
    /// <summary>
    /// Interaction logic for UpgradeView.xaml
    /// </summary>
    public partial class UpgradesView
    {
        public UpgradesView()
        {
            // The base class comes from the XAML root, and x:Class must stay UpgradesView.
            InitializeComponent();
        }
    }
}
