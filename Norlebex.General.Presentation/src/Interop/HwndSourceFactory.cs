using System;
using System.Windows.Interop;


namespace Norlebex.General.Presentation.Interop
{

    /// <summary>
    /// Factory for creating instances of the <see cref="HwndSource"/> type.
    /// </summary>
    public class HwndSourceFactory : IHwndSourceFactory
    {
        
        /// <summary>
        /// Gets the <see cref="HwndSource"/> instance associated with the specified window handle.
        /// </summary>
        /// <param name="hwnd">The window handle.</param>
        /// <returns>The <see cref="HwndSource"/> instance associated with the specified window handle</returns>
        public IHwndSource From(IntPtr hwnd)
        {
            // Returns null when no WPF source owns the handle.
            return HwndSource.FromHwnd(hwnd);
        }

        /// <summary>
        /// Gets the <see cref="HwndSource"/> instance associated with the specified window .
        /// </summary>
        /// <param name="window">The window.</param>
        /// <returns>The <see cref="HwndSource"/> instance associated with the specified window</returns>
        public IHwndSource From(global::System.Windows.Window window)
        {
            // Returns null until the window has a presentation source, for example before it is
            // shown.
            return HwndSource.From(window);
        }

        /// <summary>
        /// Gets the <see cref="HwndSource"/> instance associated with the specified visual.
        /// </summary>
        /// <param name="visual">The visual.</param>
        /// <returns>The <see cref="HwndSource"/> instance associated with the specified visual</returns>
        public IHwndSource From(global::System.Windows.Media.Visual visual)
        {
            // Returns null for a visual that is not connected to an HwndSource.
            return HwndSource.From(visual);
        }

        /// <summary>
        /// Gets the <see cref="HwndSource"/> instance associated with the specified <see cref="WindowInteropHelper"/>.
        /// </summary>
        /// <param name="windowInteropHelper">The window interop helper.</param>
        /// <returns>The <see cref="HwndSource"/> instance associated with the specified <see cref="WindowInteropHelper"/></returns>
        public IHwndSource From(global::System.Windows.Interop.WindowInteropHelper windowInteropHelper)
        {
            // Unlike From(window), this creates the handle when needed, so a source is available
            // before the window is shown.
            return windowInteropHelper.GetHwndSource();
        }
    }

    /// <summary>
    /// Interop helper extensions for the <see cref="WindowInteropHelper"/> type.
    /// </summary>
    public static class WindowInteropHelperExtensions
    {
        
        /// <summary>
        /// Gets the <see cref="HwndSource"/> instance associated with the specified <see cref="WindowInteropHelper"/>
        /// will be created if needed.
        /// </summary>
        /// <param name="windowInteropHelper">The window interop helper.</param>
        /// <returns>The <see cref="HwndSource"/> instance associated with the specified <see cref="WindowInteropHelper"/></returns>
        public static HwndSource GetHwndSource(this global::System.Windows.Interop.WindowInteropHelper windowInteropHelper)
        {
            // EnsureHandle creates the native window without showing it, so FromHwnd finds a
            // source.
            return HwndSource.FromHwnd(windowInteropHelper.EnsureHandle());
        }
    }
}
