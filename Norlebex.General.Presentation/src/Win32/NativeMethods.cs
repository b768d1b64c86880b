/*
 * Managed mirrors of the Win32 constants, callback signature and structures that the user32 and
 * gdi32 declarations in this namespace pass to native code. Each structure uses sequential layout,
 * so its fields keep their native order. MONITORINFOEX is a class, so it is passed by reference
 * and GetMonitorInfo fills the caller's instance in place.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlebex.General.Presentation.Win32
{
    /// <summary>
    /// Win32 structures and constants.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Indices for GetSystemMetrics: the primary screen size, the origin and size of the
        /// virtual screen that spans all monitors, and the monitor count.
        /// </summary>
        public const int SM_CXSCREEN = 0;
        public const int SM_CYSCREEN = 1;
        public const int SM_XVIRTUALSCREEN = 76;
        public const int SM_YVIRTUALSCREEN = 77;
        public const int SM_CXVIRTUALSCREEN = 78;
        public const int SM_CYVIRTUALSCREEN = 79;
        public const int SM_CMONITORS = 80;
        /// <summary>
        /// Bit that is set in MONITORINFOEX.dwFlags when the monitor is the primary one.
        /// </summary>
        public const int MONITORINFOF_PRIMARY = 1;
        /// <summary>
        /// Same value as MonitorFlags.MONITOR_DEFAULTTONEAREST, but typed as int for
        /// MonitorFromPoint and MonitorFromRect, whose flags parameter is an int.
        /// </summary>
        public const int MONITOR_DEFAULTTONEAREST = 2;
        /// <summary>
        /// Indices for GetDeviceCaps: colour bits per pixel and the number of colour planes.
        /// </summary>
        public const int BITSPIXEL = 12;
        public const int PLANES = 14;
        /// <summary>
        /// Action code for SystemParametersInfo that writes the work area into the RECT it is
        /// given.
        /// </summary>
        public const int SPI_GETWORKAREA = 48;

        /// <summary>
        /// A HandleRef over a zero handle, for calls where no handle is passed, such as
        /// EnumDisplayMonitors without a device context.
        /// </summary>
        public static readonly HandleRef NullHandleRef = new HandleRef(null, IntPtr.Zero);

        /// <summary>
        /// Called once for each monitor during EnumDisplayMonitors; returning false stops the
        /// enumeration.
        /// </summary>
        public delegate bool MonitorEnumProc(IntPtr monitor, IntPtr hdc, IntPtr lprcMonitor, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            /// <summary>
            /// Derived from the edges; for example, left 10 and right 110 give a width of 100.
            /// </summary>
            public int Width => right - left;

            public int Height => bottom - top;

            /// <summary>
            /// Converts an origin and a size into edges: FromXYWH(10, 20, 100, 50) gives left 10,
            /// top 20, right 110 and bottom 70.
            /// </summary>
            public static RECT FromXYWH(int x, int y, int width, int height)
            {
                return new RECT(x, y, x + width, y + height);
            }
        }

        /// <summary>
        /// Same layout as POINT; this type is passed by value to MonitorFromPoint, while POINT is
        /// nested in WINDOWPLACEMENT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINTSTRUCT
        {
            public int x;
            public int y;

            public POINTSTRUCT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            /// <summary>
            /// Holds the structure's byte size, which the placement functions expect to be set.
            /// </summary>
            public int length;
            public int flags;
            public int showCmd;
            public POINT minPosition;
            public POINT maxPosition;
            public RECT normalPosition;
        }

        /// <summary>
        /// Pack 4 with CharSet.Auto gives the character layout that the GetMonitorInfo declaration,
        /// also CharSet.Auto, resolves to.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
        public class MONITORINFOEX
        {
            /// <summary>
            /// Set before the call, so the native side can tell this extended form from the shorter
            /// MONITORINFO.
            /// </summary>
            internal int cbSize = Marshal.SizeOf(typeof(MONITORINFOEX));
            internal RECT rcMonitor = new RECT();
            internal RECT rcWork = new RECT();
            internal int dwFlags = 0;
            /// <summary>
            /// The device name arrives in a fixed 32-character buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            internal char[] szDevice = new char[32];
        }
    }
}
