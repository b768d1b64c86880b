using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows
{
    /// <summary>
    /// Encapsulates information about a display device on a system.
    /// </summary>
    public class ScreenInfo
    {
        // Cache the multi-monitor support on the system
        private static readonly bool MultiMonitorSupport = 
            UnsafeNativeMethods.GetSystemMetrics(NativeMethods.SM_CMONITORS) != 0;

        // Constants
        private const int PrimaryMonitor = unchecked((int)0xbaadf00d);

        /// <summary>
        /// _hmonitor is the identity of a screen: Equals and GetHashCode look only at this handle,
        /// so two instances for the same monitor compare equal.
        /// </summary>
        private readonly IntPtr _hmonitor = IntPtr.Zero;
        private readonly int _bitDepth;
        private readonly bool _primary;
        private readonly Rect _bounds;
        private readonly string _deviceName;

        private static ScreenInfo[] _screens;

        /// <summary>
        /// -1 means the UserPreferenceChanged handler is not attached yet. Each instance copies the
        /// count into _currentDesktopChangedCount, and a mismatch tells WorkingArea that its cached
        /// rectangle is stale.
        /// </summary>
        private static int _desktopChangedCount = -1;
        private int _currentDesktopChangedCount = -1;
        private Rect _workingArea = Rect.Empty; // cache work area - do not expose directly

        private static readonly object SyncLock = new object();

        internal ScreenInfo(IntPtr monitor) : this(monitor, IntPtr.Zero)
        {
        }

        /// <summary>
        /// Retrieves a Size structure that specifies the width and height, in pixels, 
        /// of the primary display monitor.
        /// </summary>
        private static Size PrimaryMonitorSize
        {
            get
            {
                return new Size(UnsafeNativeMethods.GetSystemMetrics(NativeMethods.SM_CXSCREEN),
                    UnsafeNativeMethods.GetSystemMetrics(NativeMethods.SM_CYSCREEN));
            }
        }

        /// <summary>
        /// Returns the bounds of the entire desktop...all monitors together
        /// </summary>
        private static Rect VirtualScreen
        {
            get
            {
                // Without multi-monitor support the virtual screen is just the primary monitor,
                // anchored at the origin.
                if (MultiMonitorSupport)
                {
                    return new Rect(UnsafeNativeMethods.GetSystemMetrics(NativeMethods.SM_XVIRTUALSCREEN),
                        UnsafeNativeMethods.GetSystemMetrics(NativeMethods.SM_YVIRTUALSCREEN),
                        UnsafeNativeMethods.GetSystemMetrics(NativeMethods.SM_CXVIRTUALSCREEN),
                        UnsafeNativeMethods.GetSystemMetrics(NativeMethods.SM_CYVIRTUALSCREEN));
                }
                else
                {
                    Size size = PrimaryMonitorSize;
                    return new Rect(0, 0, size.Width, size.Height);
                }
            }
        }

        /// <summary>
        /// Gets the handle of the display monitor described by this screen object.
        /// </summary>
        public IntPtr Handle
        {
            get { return _hmonitor; }
        }

        internal ScreenInfo(IntPtr monitor, IntPtr hdc)
        {
            IntPtr dc = hdc;

            // A handle equal to PrimaryMonitor, or a system without multi-monitor support, takes
            // this path. Bounds come from VirtualScreen, GetMonitorInfo is not called and dc stays
            // equal to hdc.
            if (!MultiMonitorSupport || monitor == (IntPtr)PrimaryMonitor)
            {
                _bounds = VirtualScreen;
                _primary = true;
                _deviceName = "DISPLAY";
            }
            else
            {
                var info = new NativeMethods.MONITORINFOEX();
                SafeNativeMethods.GetMonitorInfo(new HandleRef(null, monitor), info);
                // rcMonitor holds edges, and building from two corners gives width right-left and
                // height bottom-top. For example, left 1920 and right 3840 give X 1920 and width
                // 1920.
                _bounds = new Rect(new Point(info.rcMonitor.left, info.rcMonitor.top), new Point(info.rcMonitor.right, info.rcMonitor.bottom));
                _primary = (info.dwFlags & NativeMethods.MONITORINFOF_PRIMARY) != 0;
                _deviceName = new string(info.szDevice);
                // szDevice is a fixed-size buffer, so the name is padded with NUL characters that
                // must go before it is shown or passed to CreateDC.
                _deviceName = _deviceName.TrimEnd((char)0);

                // Monitor enumeration passes in its own DC. A DC is created only when none is
                // given, and that DC is deleted below.
                if (hdc == IntPtr.Zero)
                {
                    dc = UnsafeNativeMethods.CreateDC(_deviceName);
                }
            }


            _hmonitor = monitor;
            _bitDepth = UnsafeNativeMethods.GetDeviceCaps(new HandleRef(null, dc), NativeMethods.BITSPIXEL);
            // Depth is bits per plane times planes. For example, 32 bits on 1 plane gives 32.
            _bitDepth *= UnsafeNativeMethods.GetDeviceCaps(new HandleRef(null, dc), NativeMethods.PLANES);

            // dc differs from hdc only when it was created above. A DC passed in belongs to the
            // caller and is not deleted here.
            if (hdc != dc)
            {
                UnsafeNativeMethods.DeleteDC(new HandleRef(null, dc));
            }
        }

        /// <summary>
        /// Compares another object to this object to determine equivalence.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ScreenInfo)
            {
                ScreenInfo target = (ScreenInfo)obj;

                if (_hmonitor == target._hmonitor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Retrieves a Screen for the display monitor that contains a specified point.
        /// Does not validate the specified point.
        /// </summary>
        public static ScreenInfo FromPoint(Point point)
        {
            // MONITOR_DEFAULTTONEAREST maps a point outside every monitor to the closest monitor.
            // Coordinates are truncated to int.
            return MultiMonitorSupport ? new ScreenInfo(SafeNativeMethods.MonitorFromPoint(new NativeMethods.POINTSTRUCT((int)point.X, (int)point.Y),
                    NativeMethods.MONITOR_DEFAULTTONEAREST)) : new ScreenInfo((IntPtr)PrimaryMonitor);
        }

        /// <summary>
        /// Retrieves a Screen for the display monitor with the greatest area of intersection
        /// with the specified rectangle
        /// </summary>
        public static ScreenInfo FromRectangle(Rect rect)
        {
            if (MultiMonitorSupport)
            {
                // Each of X, Y, width and height is truncated separately. For example, (10.7, 0,
                // 100.9, 50) becomes 10, 0, 100, 50.
                var rc = NativeMethods.RECT.FromXYWH((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
                return new ScreenInfo(SafeNativeMethods.MonitorFromRect(ref rc, NativeMethods.MONITOR_DEFAULTTONEAREST));
            }
            return new ScreenInfo((IntPtr)PrimaryMonitor, IntPtr.Zero);
        }


        /// <summary>
        /// Retrieves the bounds of the display monitor that contains a specified point.
        /// Does not validate the specified point.
        /// </summary>
        public static Rect GetBounds(Point pt)
        {
            return FromPoint(pt).Bounds;
        }

        /// <summary>
        /// Retrieves the bounds of the display monitor with the greatest area of 
        /// intersection with the specified rectangle
        /// </summary>
        public static Rect GetBounds(Rect rect)
        {
            return FromRectangle(rect).Bounds;
        }

        /// <summary>
        /// Gets the hash code for the screen.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)_hmonitor;
        }

        /// <summary>
        /// Retrieves the working area of the display monitor that contains a specified point.
        /// Does not validate the specified point.
        /// </summary>
        public static Rect GetWorkingArea(Point pt)
        {
            return FromPoint(pt).WorkingArea;
        }

        /// <summary>
        /// Retrieves the working area of the display monitor with the greatest area of 
        /// intersection with the specified rectangle.
        /// </summary>
        public static Rect GetWorkingArea(Rect rect)
        {
            return FromRectangle(rect).WorkingArea;
        }

        private static void OnDisplaySettingsChanging(object sender, EventArgs e)
        {
            // The handler unsubscribes itself and drops the cache. AllScreens rebuilds the array
            // and subscribes again on its next read, so there is one subscription per cached
            // array.
            SystemEvents.DisplaySettingsChanging -= OnDisplaySettingsChanging;
            _screens = null;
        }

        private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            // Only Desktop changes count. Each increment makes every instance's cached WorkingArea
            // stale on its next read.
            if (e.Category == UserPreferenceCategory.Desktop)
            {
                Interlocked.Increment(ref _desktopChangedCount);
            }
        }

        /// <summary>
        /// Collects every monitor reported by EnumDisplayMonitors, handing the enumeration's DC to
        /// the constructor so it creates none. Returning true continues the enumeration.
        /// </summary>
        private sealed class MonitorEnumCallback
        {

            public bool Callback(IntPtr monitor, IntPtr hdc, IntPtr lprcMonitor, IntPtr lparam)
            {
                Screens.Add(new ScreenInfo(monitor, hdc));
                return true;
            }

            public readonly ArrayList Screens = new ArrayList();
        }

        /// <summary>
        /// Returns a string representation for this object.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + "[Bounds=" + _bounds + " WorkingArea=" + WorkingArea + " Primary=" + _primary + " DeviceName=" + _deviceName;
        }

        /// <summary>
        /// Provides an array of all screens as they are currently configured.
        /// </summary>
        public static ScreenInfo[] AllScreens
        {
            get
            {
                if (_screens == null)
                {
                    if (MultiMonitorSupport)
                    {
                        var closure = new MonitorEnumCallback();
                        var proc = new NativeMethods.MonitorEnumProc(closure.Callback);
                        // The screen DC is released in finally, even if enumeration throws.
                        IntPtr hdc = UnsafeNativeMethods.GetDC(NativeMethods.NullHandleRef);
                        try
                        {
                            SafeNativeMethods.EnumDisplayMonitors(new HandleRef(null, hdc), null, proc, IntPtr.Zero);
                        }
                        finally
                        {
                            UnsafeNativeMethods.ReleaseDC(NativeMethods.NullHandleRef, new HandleRef(null, hdc));
                        }

                        // An empty enumeration still yields one screen, built through the
                        // PrimaryMonitor path.
                        if (closure.Screens.Count > 0)
                        {
                            // Now copy from the array list into our screen array
                            var screens = new ScreenInfo[closure.Screens.Count];
                            closure.Screens.CopyTo(screens, 0);
                            _screens = screens;
                        }
                        else
                        {
                            // We didn't find any monitors, so
                            // We'll just make the single monitor the primary one.
                            _screens = new[] { new ScreenInfo((IntPtr)PrimaryMonitor) };
                        }

                    }
                    else
                    {
                        _screens = new[] { PrimaryScreen };
                    }

                    // Handle display setting changes
                    SystemEvents.DisplaySettingsChanging += OnDisplaySettingsChanging;
                }
                return _screens;
            }
        }

        /// <summary>
        /// Gets the bit depth of the monitor displayed by this screen object.
        /// </summary>
        public int BitsPerPixel
        {
            get
            {
                return _bitDepth;
            }
        }

        /// <summary>
        /// Gets the bounds of the monitor displayed by this screen object.
        /// </summary>
        public Rect Bounds
        {
            [ResourceExposure(ResourceScope.None)]
            get
            {
                return _bounds;
            }
        }

        private static int DesktopChangedCount
        {
            get
            {
                // Double-checked under SyncLock so only one thread subscribes. The count becomes 0
                // only after the handler is attached.
                if (_desktopChangedCount == -1)
                {
                    lock (SyncLock)
                    {
                        if (_desktopChangedCount == -1)
                        {
                            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
                            _desktopChangedCount = 0;
                        }
                    }
                }
                return _desktopChangedCount;
            }
        }

        /// <summary>
        /// Gets the device name associated with a display.
        /// </summary>
        public String DeviceName
        {
            get
            {
                return _deviceName;
            }
        }

        /// <summary>
        /// Indicates whether the monitor displayed by this screen object is the primary monitor 
        /// on the system.
        /// </summary>
        public bool Primary
        {
            get
            {
                return _primary;
            }
        }

        /// <summary>
        /// Gets the primary screen.
        /// </summary>
        public static ScreenInfo PrimaryScreen
        {
            get
            {
                // With multi-monitor support the primary screen is found by its flag in
                // AllScreens. FirstOrDefault gives null if no screen is flagged.
                return !MultiMonitorSupport ? new ScreenInfo((IntPtr)PrimaryMonitor, IntPtr.Zero) : AllScreens.FirstOrDefault(t => t._primary);
            }
        }

        private static Rect SystemWorkingArea
        {
            get
            {
                var workingArea = new NativeMethods.RECT();
                UnsafeNativeMethods.SystemParametersInfo(NativeMethods.SPI_GETWORKAREA, 0, ref workingArea, 0);
                return new Rect(new Point(workingArea.left, workingArea.top), new Point(workingArea.right, workingArea.bottom));
            }
        }

        /// <summary>
        /// Gets the working area of the monitor displayed by this screen object.
        /// </summary>
        public Rect WorkingArea
        {
            [ResourceExposure(ResourceScope.None)]
            get
            {
                // The count is never -1 after DesktopChangedCount is read, so a new instance
                // always computes once. After that it recomputes only after a Desktop preference
                // change.
                if (_currentDesktopChangedCount != DesktopChangedCount)
                {
                    Interlocked.Exchange(ref _currentDesktopChangedCount, DesktopChangedCount);
                    if (!MultiMonitorSupport || _hmonitor == (IntPtr)PrimaryMonitor)
                    {
                        // SPI_GETWORKAREA reports the work area of the primary monitor.
                        _workingArea = SystemWorkingArea;
                    }
                    else
                    {
                        var info = new NativeMethods.MONITORINFOEX();
                        SafeNativeMethods.GetMonitorInfo(new HandleRef(null, _hmonitor), info);
                        // rcWork leaves out areas such as the taskbar. It is converted from edges
                        // the same way as rcMonitor.
                        _workingArea = new Rect(new Point(info.rcWork.left, info.rcWork.top), new Point(info.rcWork.right, info.rcWork.bottom));
                    }
                }
                return _workingArea;
            }
        }
    }
}
