/*
 * Makes a window's WPF background transparent and asks the Desktop Window Manager to render its
 * non-client area and to extend the frame into the client area by the same margin on every side.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows.DesktopWindowManager
{
    public class DwmApi : IDwmApi
    {
        public HResult SetDwmMargin(IntPtr windowHandle, int margin)
        {
            // The handle must belong to an HwndSource, because the result is used without a null
            // check; the transparent background lets the extended frame show through.
            var source = HwndSource.FromHwnd(windowHandle);
            source.CompositionTarget.BackgroundColor = Colors.Transparent;
            var policyValue = (int)_DWMNCRENDERINGPOLICY.DWMNCRP_ENABLED;
            var retVal = Dwmapi.DwmSetWindowAttribute(windowHandle, _DWMWINDOWATTRIBUTE.DWMWA_NCRENDERING_POLICY,
                                                        ref policyValue, Marshal.SizeOf(policyValue));
            // The frame is extended only when enabling the rendering policy succeeded; otherwise
            // that failure code is returned. A margin of 8 gives 8 on all four sides.
            if (retVal == HResult.S_Ok)
            {
                int value = margin;
                _MARGINS margins = new _MARGINS
                {
                    cyBottomHeight = value,
                    cxLeftWidth = value,
                    cxRightWidth = value,
                    cyTopHeight = value
                };
                retVal = Dwmapi.DwmExtendFrameIntoClientArea(windowHandle, ref margins);
            }
            return retVal;
        }
    }
}
