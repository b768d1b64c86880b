/*
 * Message codes a window procedure can act on: position change and DPI change.
 */
namespace Norlebex.General.Presentation.Win32
{
    /// <summary>
    /// Window messages.
    /// </summary>
    public enum WindowMessage : uint
    {
        WINDOWPOSCHANGED = 0x0047,
        DPI_CHANGED = 0x02E0
    }
}
