/*
 * Holds separate X and Y scale factors and builds the diagonal matrices that convert between WPF
 * units and device pixels.
 */
using System.Windows.Media;
using Norlebex.General.Presentation.Interop;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    public sealed class FactoredScaling2D : IScaling2D
    {
        public FactoredScaling2D(double factorX, double factorY)
        {
            FactorX = factorX;
            FactorY = factorY;
        }

        public double FactorX { get; private set; }
        public double FactorY { get; private set; }

        public Matrix ToDevicePixels { get { return new Matrix(FactorX, 0, 0, FactorY, 0, 0); } }

        /// <summary>
        /// Uses the reciprocal of each factor, so 1.5 gives about 0.667 when converting back from
        /// device pixels; a factor of 0 gives infinity rather than an exception.
        /// </summary>
        public Matrix FromDevicePixels { get { return new Matrix(1 / FactorX, 0, 0, 1 / FactorY, 0, 0); } }

        public static FactoredScaling2D FromHwndSource(HwndSource hwndSource)
        {
            // The source must already have a composition target; the factors are the diagonal of
            // WPF's device transform.
            var m = hwndSource.CompositionTarget.TransformToDevice;
            return new FactoredScaling2D(m.M11, m.M22);
        }
    }
}
