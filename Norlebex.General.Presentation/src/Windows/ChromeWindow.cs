using System;
using System.Windows;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows
{
    /// <summary>
    /// A window whose messages reach <see cref="WindowProc"/>, from the moment its handle exists.
    /// </summary>
    public class ChromeWindow : Window
    {
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource.From(this).AddHook(WindowProc);
        }

        /// <summary>
        /// Handles a window message; set <paramref name="handled"/> to stop its default handling.
        /// </summary>
        protected virtual IntPtr WindowProc(IntPtr hwnd, WindowMessage msg, IParam wParam, IParam lParam, ref bool handled)
        {
            return IntPtr.Zero;
        }
    }
}
