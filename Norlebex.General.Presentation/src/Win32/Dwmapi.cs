/*
 * Platform invoke entry points into the Desktop Window Manager library, with the attribute,
 * rendering policy and margin types they take; both functions return an HResult.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlebex.General.Presentation.Win32
{
    public static class Dwmapi
    {
        [DllImport("dwmapi.dll")]
        public static extern HResult DwmSetWindowAttribute(IntPtr hwnd, _DWMWINDOWATTRIBUTE attribute, ref int value, int size);

        [DllImport("dwmapi.dll")]
        public static extern HResult DwmExtendFrameIntoClientArea(IntPtr hwnd, ref _MARGINS margins);
    }

    public enum _DWMWINDOWATTRIBUTE
    {
        DWMWA_NCRENDERING_ENABLED = 1,
        DWMWA_NCRENDERING_POLICY = 2
    }

    public enum _DWMNCRENDERINGPOLICY
    {
        DWMNCRP_USEWINDOWSTYLE,
        DWMNCRP_DISABLED,
        DWMNCRP_ENABLED
    }

    /// <summary>
    /// Sequential layout keeps the margins in the order the native function reads them: left,
    /// right, top, bottom.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _MARGINS
    {
        public int cxLeftWidth;
        public int cxRightWidth;
        public int cyTopHeight;
        public int cyBottomHeight;
    }
}
