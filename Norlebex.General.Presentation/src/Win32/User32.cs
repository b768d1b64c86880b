/*
 * Finds the monitor a window is on through user32, with fallback flags.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlebex.General.Presentation.Win32
{
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, MonitorFlags flags);
    }
}
