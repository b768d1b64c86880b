using System;

namespace Norlebex.Chinook.UserInterface.Common.Windows
{
    /// <summary>
    /// The buttons a dialog window shows.
    /// </summary>
    [Flags]
    public enum DialogWindowButtons
    {
        None = 0,
        OK = 1,
        Cancel = 2
    }
}
