/*
 * Code-behind of the upgraded screen; it only loads its XAML.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade
{
    public partial class UpgradedView
    {
        public UpgradedView()
        {
            InitializeComponent();
        }
    }
}
