namespace Norlebex.Chinook.UserInterface.Common.Windows
{
    public enum DialogWindowStyle
    {
        /// <summary>
        /// A window with an icon and a title bar.
        /// </summary>
        IconAndTitle,

        /// <summary>
        /// A plain message box.
        /// </summary>
        MessageBox
    }
}
