namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Eula
{
    /// <summary>
    /// Shows the licence agreement that EulaViewController loads into its RichTextBox.
    /// </summary>
    public partial class EulaView
    {
        public EulaView()
        {
            InitializeComponent();
        }
    }
}
