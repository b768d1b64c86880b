/*
 * Code-behind of the upgrade failed screen; it only loads its XAML.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade
{
    public partial class UpgradeFailedView
    {
        public UpgradeFailedView()
        {
            InitializeComponent();
        }
    }
}
