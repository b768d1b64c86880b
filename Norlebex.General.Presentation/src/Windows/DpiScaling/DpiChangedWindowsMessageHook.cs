/*
 * Makes the process per-monitor DPI aware, then watches a window's messages. It raises DpiChanged
 * when the DPI of the window's monitor changes, and DpiChangedMessageReceived with the suggested
 * rectangle for each DPI_CHANGED message. Initialize must run once the source has a composition
 * target; it records the composition DPI, installs the hook and reports any initial mismatch.
 * DPI_CHANGED is the main signal, and WINDOWPOSCHANGED is polled as a fallback until a change is
 * first seen. Dispose removes the hook.
 */
using System;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    public class DpiChangedWindowsMessageHook : IDpiChangedWindowsMessageHook, IDisposable
    {
        private readonly IDpiApi _dpiApi;
        private readonly IHwndSource _hwndSource;
        private Dpi2D _compositionDpi;
        private Dpi2D _currentDpi;
        /// <summary>
        /// Stays true until a DPI change has been seen and lets WINDOWPOSCHANGED poll the monitor
        /// DPI; the first DPI_CHANGED message or the first change found by polling clears it for
        /// good.
        /// </summary>
        private bool _handleMissingDpiChange = true;

        public DpiChangedWindowsMessageHook(IHwndSource hwndSource, IDpiApiProvider dpiApiProvider)
        {
            _hwndSource = Guard.ArgumentNotNull(hwndSource, "hwndSource");
            // GetApi returns null before Windows 8.1; that null is kept, and it makes Initialize
            // return false.
            _dpiApi = Guard.ArgumentNotNull(dpiApiProvider, "dpiApiProvider").GetApi();
        }

        public event EventHandler<DpiChangedMessageReceivedEventArgs> DpiChangedMessageReceived;

        public event EventHandler<DpiChangedEventArgs> DpiChanged;

        /// <summary>
        /// Initializes DPI message hook.
        /// </summary>
        /// <returns>
        /// True if successful, false if not. Not successful may be due to a reason of process not being per monitor DPI aware.
        /// </returns>
        public bool Initialize()
        {
            // if still not initialized, skip
            if (_hwndSource.CompositionTarget == null || _dpiApi == null)
                return false;

            // Read before anything can raise DpiChanged, because every event carries this value.
            _compositionDpi = _dpiApi.GetCompositionDpi(_hwndSource);

            // The || short-circuits, so SetPerMonitorDpiAware runs only when the process is not
            // already per-monitor aware; GetPerMonitorDpiAware can throw HResultException out of
            // Initialize.
            if (_dpiApi.GetPerMonitorDpiAware() == ProcessDpiAwareness.PROCESS_PER_MONITOR_DPI_AWARE ||
                _dpiApi.SetPerMonitorDpiAware())
            {
                _hwndSource.AddHook(OnWindowMessage);

                _currentDpi = _dpiApi.GetWindowDpi(_hwndSource.Handle);
                // A window opened on a 144 DPI monitor while WPF composes at 96 raises
                // DpiChanged(144, 96) at once, so listeners start from the real monitor DPI.
                if (!_currentDpi.Equals(_compositionDpi))
                {
                    OnDpiChanged(_currentDpi, _compositionDpi);
                }
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            _hwndSource.RemoveHook(OnWindowMessage);
        }

        private IntPtr OnWindowMessage(IntPtr hwnd, WindowMessage msg, IParam wParam, IParam lParam, ref bool handled)
        {
            switch (msg)
            {
                case WindowMessage.WINDOWPOSCHANGED:
                    OnWindowPositionChangedForMissingDpiChangedMessage();
                    break;

                case WindowMessage.DPI_CHANGED:
                    OnDpiChanged(wParam, lParam);
                    break;
            }
            // Always returns zero and leaves handled untouched, so WPF and any other hooks still
            // get every message.
            return IntPtr.Zero;
        }


        private void OnDpiChanged(IParam wParam, IParam lParam)
        {
            _handleMissingDpiChange = false;

            var oldDpi = _currentDpi;
            // wParam holds the new X DPI in its low word and the new Y DPI in its high word.
            _currentDpi = new Dpi2D(wParam.ToLoShort(), wParam.ToHiShort());

            if (!_currentDpi.Equals(oldDpi))
            {
                // DpiChanged is raised only when the DPI really changed, and before
                // DpiChangedMessageReceived, which is raised for every DPI_CHANGED message.
                OnDpiChanged(_currentDpi, oldDpi);
            }

            NativeMethods.RECT newRect = lParam.ToStructure<NativeMethods.RECT>();
            OnDpiMessageReceived(newRect);
        }

        private void OnWindowPositionChangedForMissingDpiChangedMessage()
        {
            // only if it was not triggered
            if (_handleMissingDpiChange)
            {
                // Note: system DPI remains the same on a monitor without DPI settings
                var dpiNow = _dpiApi.GetWindowDpi(_hwndSource.Handle);
                // Queries the DPI on every window move; the first difference raises DpiChanged and
                // clears the flag, so this fallback fires at most once.
                if (!dpiNow.Equals(_currentDpi))
                {
                    _handleMissingDpiChange = false;
                    var dpiOld = _currentDpi;
                    _currentDpi = dpiNow;
                    OnDpiChanged(_currentDpi, dpiOld);
                }
            }
        }

        private void OnDpiMessageReceived(NativeMethods.RECT newRect)
        {
            DpiChangedMessageReceived.Notify(this, new DpiChangedMessageReceivedEventArgs(_hwndSource, newRect));
        }
        private void OnDpiChanged(Dpi2D newDpi, Dpi2D oldDpi)
        {
            DpiChanged.Notify(this, new DpiChangedEventArgs(_hwndSource, newDpi, oldDpi, _compositionDpi, _dpiApi));
        }
    }
}
