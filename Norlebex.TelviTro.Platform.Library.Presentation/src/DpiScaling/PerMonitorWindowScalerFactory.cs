/*
 * Gives WPF windows per-monitor DPI behaviour. CreateDpiChangedWindowsMessageHook wraps a window's
 * HwndSource in a DpiChangedWindowsMessageHook and subscribes two static handlers to it. Dispose
 * must get that same hook, so it can unsubscribe both handlers before disposing it. Because the
 * handlers are static, the factory holds no state of its own and one instance can serve every
 * window.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Windows.DpiScaling;
using DpiChangedEventArgs = Norlebex.General.Presentation.Windows.DpiScaling.DpiChangedEventArgs;

namespace Norlebex.TelviTro.Platform.Library.Presentation.DpiScaling
{
    /// <summary>
    /// On a DPI change the window's content is scaled by the new DPI over the composition DPI, and
    /// the window takes the place and size the system suggests.
    /// </summary>
    public class PerMonitorWindowScalerFactory : IPerMonitorWindowScalerFactory
    {
        public IDpiApiProvider Create()
        {
            return new DpiApiProvider();
        }

        public IDpiChangedWindowsMessageHook CreateDpiChangedWindowsMessageHook(IHwndSource hwndSource, IDpiApiProvider dpiApiProvider)
        {
            var hook = new DpiChangedWindowsMessageHook(hwndSource, dpiApiProvider);
            hook.DpiChanged += OnDpiChanged;
            hook.DpiChangedMessageReceived += OnDpiChangedMessageReceived;
            return hook;
        }

        public void Dispose(IDpiChangedWindowsMessageHook hook)
        {
            hook.DpiChanged -= OnDpiChanged;
            hook.DpiChangedMessageReceived -= OnDpiChangedMessageReceived;
            (hook as IDisposable)?.Dispose();
        }

        private static void OnDpiChanged(object sender, DpiChangedEventArgs e)
        {
            // Only a Window whose Content is a FrameworkElement is scaled; any other root visual
            // or content is left alone.
            if ((e.HwndSource.RootVisual as Window)?.Content is FrameworkElement content)
            {
                // The new transform replaces any earlier LayoutTransform rather than adding to it.
                content.LayoutTransform = new ScaleTransform(e.Scaling.FactorX, e.Scaling.FactorY);
            }
        }

        private static void OnDpiChangedMessageReceived(object sender, DpiChangedMessageReceivedEventArgs e)
        {
            if (e.HwndSource.RootVisual is Window window)
            {
                // The suggested rectangle is in device pixels, and TransformFromDevice turns it
                // into WPF units; for example, at 144 DPI a width of 300 pixels becomes 300 × 96 /
                // 144 = 200.
                var fromDevice = e.HwndSource.CompositionTarget.TransformFromDevice;
                var topLeft = fromDevice.Transform(new Point(e.Rect.left, e.Rect.top));
                // The size is transformed as a Vector, so only the scale applies and no offset is
                // added.
                var size = fromDevice.Transform(new Vector(e.Rect.Width, e.Rect.Height));
                window.Left = topLeft.X;
                window.Top = topLeft.Y;
                window.Width = size.X;
                window.Height = size.Y;
            }
        }
    }
}
