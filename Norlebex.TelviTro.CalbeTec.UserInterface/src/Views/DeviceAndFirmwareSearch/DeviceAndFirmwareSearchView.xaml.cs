/*
 * Code-behind for the search view; it only loads the content defined in its XAML.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.DeviceAndFirmwareSearch
{
    public partial class DeviceAndFirmwareSearchView
    {
        public DeviceAndFirmwareSearchView()
        {
            InitializeComponent();
        }
    }
}
