using System.Windows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.UserInterface.Views.ReadData
{
    /// <summary>
    /// Interaction logic for ReadDataView.xaml
    /// </summary>
    public partial class ReadDataView
    {
        public ReadDataView()
        {
            // The UserControl base class comes only from the XAML root element.
            InitializeComponent();
        }
    }
}
