/*
 * Shows the window's system menu when the right mouse button is released over the caption, and
 * leaves the message unhandled so default processing continues. Callers pass lParam before wParam.
 */
using System;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;
using Norlebex.General.Presentation.Windows.SystemMenu;

namespace Norlebex.General.Presentation.Windows.MessageHelpers
{
    public static class NCRButtonUpHelper
    {
        public static IntPtr HandleMessage(IntPtr hwnd, IParam lParam, IParam wParam, ref bool handled)
        {
            if (wParam.ToEnum<User32Api.HitTest>() == User32Api.HitTest.HT_CAPTION)
            {
                // lParam holds screen coordinates in device pixels, with x in the low word and y
                // in the high word; reading them as signed keeps negative positions on monitors
                // left of or above the primary one.
                var p = new NativeMethods.POINT(lParam.ToLoShort(), lParam.ToHiShort());
                SystemMenuHelper.ShowSystemMenuPhysicalCoordinates(hwnd, p);
            }
            handled = false;
            return IntPtr.Zero;
        }
    }
}
