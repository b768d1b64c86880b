namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.UserGuide
{
    /// <summary>
    /// Shows the user guide that UserGuideController loads into its RichTextBox.
    /// </summary>
    public partial class UserGuideView
    {
        public UserGuideView()
        {
            InitializeComponent();
        }
    }
}
