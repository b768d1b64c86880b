/*
 * Wraps a WPF framework HwndTarget and forwards its root visual, device transforms, render mode,
 * background color, per-pixel opacity flag and disposal to that wrapped instance. The implicit
 * conversions in both directions turn null into null.
 */
using System.Windows.Interop;
using System.Windows.Media;

namespace Norlebex.General.Presentation.Interop
{
    public sealed class HwndTarget : IHwndTarget
    {
        public HwndTarget(global::System.Windows.Interop.HwndTarget hwndTarget)
        {
            _hwndTarget = hwndTarget;
        }

        public Visual RootVisual
        {
            get
            {
                return _hwndTarget.RootVisual;
            }

            set
            {
                _hwndTarget.RootVisual = value;
            }
        }

        /// <summary>
        /// Maps device-independent units to device pixels. Example: at 96 DPI this is the identity
        /// matrix; at 144 DPI it scales by 1.5, so 100 units become 150 pixels.
        /// </summary>
        public Matrix TransformToDevice
        {
            get
            {
                return _hwndTarget.TransformToDevice;
            }
        }

        /// <summary>
        /// The inverse of TransformToDevice; at 144 DPI it scales by 1/1.5.
        /// </summary>
        public Matrix TransformFromDevice
        {
            get
            {
                return _hwndTarget.TransformFromDevice;
            }
        }

        public RenderMode RenderMode
        {
            get
            {
                return _hwndTarget.RenderMode;
            }

            set
            {
                _hwndTarget.RenderMode = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return _hwndTarget.BackgroundColor;
            }

            set
            {
                _hwndTarget.BackgroundColor = value;
            }
        }

        public bool UsesPerPixelOpacity
        {
            get
            {
                return _hwndTarget.UsesPerPixelOpacity;
            }
        }

        public void Dispose()
        {
            _hwndTarget.Dispose();
        }

        public static implicit operator HwndTarget(global::System.Windows.Interop.HwndTarget hwndTarget)
        {
            if (hwndTarget == null)
            {
                return null;
            }

            return new HwndTarget(hwndTarget);
        }

        public static implicit operator global::System.Windows.Interop.HwndTarget(HwndTarget hwndTarget)
        {
            // The null-conditional access lets a null wrapper convert to a null framework target
            // instead of throwing.
            return hwndTarget?._hwndTarget;
        }

        private readonly global::System.Windows.Interop.HwndTarget _hwndTarget;
    }
}
