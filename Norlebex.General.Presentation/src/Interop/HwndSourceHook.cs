using System;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Interop
{
    /// <summary>
    /// Handles a window message of an <see cref="IHwndSource"/>.
    /// </summary>
    public delegate IntPtr HwndSourceHook(IntPtr hwnd, WindowMessage msg, Param wParam, Param lParam, ref bool handled);
}
