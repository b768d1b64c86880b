/*
 * Platform invoke declarations into user32 that find monitors, read their info, and get or set a
 * window's placement.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlebex.General.Presentation.Win32
{
    public static class SafeNativeMethods
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetMonitorInfo(HandleRef hmonitor, [In, Out] NativeMethods.MONITORINFOEX info);

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromPoint(NativeMethods.POINTSTRUCT pt, int flags);

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromRect(ref NativeMethods.RECT rect, int flags);

        /// <summary>
        /// rcClip is an object, so null can be passed to cover the whole desktop; dwData is handed
        /// to each callback.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnumDisplayMonitors(HandleRef hdc, object rcClip, NativeMethods.MonitorEnumProc lpfnEnum, IntPtr dwData);

        /// <summary>
        /// With SetLastError, Marshal.GetLastWin32Error can report why a false return failed.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool GetWindowPlacement(IntPtr hWnd, out NativeMethods.WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// lpwndpl is a by-value parameter, so the native call gets a reference to a local copy and
        /// the caller's struct is not touched.
        /// </summary>
        public static bool SetWindowPlacement(IntPtr hWnd, NativeMethods.WINDOWPLACEMENT lpwndpl)
        {
            return SetWindowPlacementNative(hWnd, ref lpwndpl);
        }

        /// <summary>
        /// EntryPoint binds the native SetWindowPlacement to this private name, leaving that name
        /// free for the wrapper above.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPlacement", SetLastError = true)]
        private static extern bool SetWindowPlacementNative(IntPtr hWnd, [In] ref NativeMethods.WINDOWPLACEMENT lpwndpl);
    }
}
