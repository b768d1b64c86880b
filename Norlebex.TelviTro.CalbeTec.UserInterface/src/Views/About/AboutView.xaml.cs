/*
 * Code-behind for the About view; it takes its view model through the constructor and sets it as
 * the data context.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.About
{
    public partial class AboutView
    {
        public AboutView(IAboutViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
