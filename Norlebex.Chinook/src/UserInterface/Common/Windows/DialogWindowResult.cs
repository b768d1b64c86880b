namespace Norlebex.Chinook.UserInterface.Common.Windows
{
    public enum DialogWindowResult
    {
        None,
        OK,
        Cancel
    }
}
