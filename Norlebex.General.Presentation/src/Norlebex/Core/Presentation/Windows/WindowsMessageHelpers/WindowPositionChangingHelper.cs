using Norlebex.General.Presentation;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;

using System;
using System.Windows;

namespace Norlebex.Core.Presentation.Windows.WindowsMessageHelpers
{
    /// <summary>
    /// Rewrites WM_WINDOWPOSCHANGING requests so that a maximized window fills only the work area
    /// of its monitor and leaves the taskbar visible.
    /// </summary>
    public static class WindowPositionChangingHelper
    {
        /// <summary>
        /// Returns true only when the WINDOWPOS was changed and written back to lParam, so the
        /// caller knows the message was handled.
        /// </summary>
        public static bool HandleMessage(IntPtr hwnd, IParam lParam, WindowState windowState)
        {
            var windowPos = lParam.ToStructure<User32Api.WINDOWPOS>();

            // To prevent window from covering the task bar when maximized
            // Maximize ("zoom" in OS-terminology)
            if (TryMaximize(hwnd, ref windowPos))
            {
                // The changed struct must be copied back into the message memory, because edits to
                // the local copy alone would not reach Windows.
                lParam.ToPointer(windowPos, fDeleteOld: true);
                return true;
            }

            //
            // Workaround for the WPF maximize bug (WindowStyle="SingleBorderWindow", AllowTransparency="True", ResizeMode != NoResize)
            // When resuming from sleep mode or when connecting to a RDP session, wpf does some weird things and restores the window
            // slightly in front of the taskbar instead of maximizing it.
            //

            if (windowState == WindowState.Maximized && TryKeepMaximizedOnWindowsSessionResume(hwnd, ref windowPos))
            {
                lParam.ToPointer(windowPos, fDeleteOld: true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only frame-drawing requests that change state or show the window are examined, so
        /// ordinary moves and resizes pass through untouched.
        /// </summary>
        public static bool TryMaximize(IntPtr hwnd, ref User32Api.WINDOWPOS windowPos)
        {
            if (windowPos.flags.HasFlag(SetWindowPosFlags.SWP_DRAWFRAME))
            {
                if (windowPos.flags.HasFlag(SetWindowPosFlags.SWP_STATECHANGED) || windowPos.flags.HasFlag(SetWindowPosFlags.SWP_SHOWWINDOW))
                {

                    // Calcullate the window extendend (glass) frame of the window in question
                    var adjustedRect = new NativeMethods.RECT();
                    var windowStyle = User32.GetWindowStyle(hwnd);
                    User32.AdjustWindowRectEx(ref adjustedRect, windowStyle, false,
                        User32.GetWindowStyleEx(hwnd));

                    // calculate the size of the caption area
                    var borderHeight = windowStyle.HasFlag(WindowStyles.WS_CAPTION)
                        ? User32.GetSystemMetrics(User32Api.SystemMetric.SM_CYCAPTION)
                        : 0;

                    // set current client area to correctly position the window for our forthcoming calculations
                    var currentWin = new NativeMethods.RECT(windowPos.x, windowPos.y, windowPos.x + windowPos.cx,
                        windowPos.y + windowPos.cy);

                    // The nearest monitor is used so that a rectangle lying partly off-screen
                    // still maps to one monitor.
                    var appScreenData = User32.GetMonitorInfo(User32.MonitorFromRect(ref currentWin, MonitorFlags.MONITOR_DEFAULTTONEAREST));

                    // Check whether the requested position and size match a full monitor maximize
                    // (monitor size + window frame + caption). If so, limit the window to the work area
                    // so that the taskbar stays visible.
                    if (windowPos.x == (appScreenData.rcMonitor.left + adjustedRect.left) &&
                        windowPos.y == (appScreenData.rcMonitor.top + adjustedRect.top + borderHeight) &&
                        windowPos.cx == appScreenData.rcMonitor.Width + adjustedRect.Width &&
                        windowPos.cy == appScreenData.rcMonitor.Height + adjustedRect.Height - borderHeight)
                    {
                        // Per MSDN, the returned values for MONITORINFO.rcWork is relative to the first
                        // display monitor's top-left origin. So we need to add the monitor's left/right value
                        // if the monitor is not the first display monitor.
                        // https://blogs.msdn.microsoft.com/oldnewthing/20150909-00/?p=45063
                        // https://msdn.microsoft.com/en-us/library/windows/desktop/dd145064(v=vs.85).aspx
                        var left = appScreenData.rcWork.left;
                        // The rcWork values are taken as they stand, with no monitor offset added,
                        // even though the comment above speaks of adding one.
                        var top = appScreenData.rcWork.top;
                        // Math.Abs keeps the size positive if the rectangle is reversed. For
                        // example, a work area from 0 to 1040 gives a height of 1040.
                        var width = Math.Abs(appScreenData.rcWork.right - left);
                        var height = Math.Abs(appScreenData.rcWork.bottom - top);

                        windowPos.x = left;
                        windowPos.y = top;
                        windowPos.cx = width;
                        windowPos.cy = height;

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Any request carrying both NOZORDER and NOACTIVATE is snapped to the work area, so the
        /// caller has to limit this to maximized windows, as HandleMessage does.
        /// </summary>
        public static bool TryKeepMaximizedOnWindowsSessionResume(IntPtr hwnd, ref User32Api.WINDOWPOS windowPos)
        {
            // WM_WINDOWPOSCHANGING may be sent during session resume (sleep, RDP etc.) with SWP_NOZORDER and SWP_NOACTIVATE.
            // In that case the maximized window is restored to the work area of the monitor it is on,
            // so it does not go behind the task bar.
            //
            if (windowPos.flags.HasFlag(SetWindowPosFlags.SWP_NOZORDER) && windowPos.flags.HasFlag(SetWindowPosFlags.SWP_NOACTIVATE))
            {
                // Monitor the window currently is on
                var monitorInfo =
                    User32.GetMonitorInfo(User32.MonitorFromWindow(hwnd, MonitorFlags.MONITOR_DEFAULTTONEAREST));

                // Per MSDN, the returned values for MONITORINFO.rcWork is relative to the first
                // display monitor's top-left origin. So we need to add the monitor's left/right value
                // if the monitor is not the first display monitor.
                var left = monitorInfo.rcWork.left;
                var top = monitorInfo.rcWork.top;
                var width = Math.Abs(monitorInfo.rcWork.right - left);
                var height = Math.Abs(monitorInfo.rcWork.bottom - top);

                windowPos.x = left;
                windowPos.y = top;
                windowPos.cx = width;
                windowPos.cy = height;

                return true;
            }
            return false;
        }
    }
}
