/*
 * Stores a pair of matrices exactly as given, for converting to and from device pixels; nothing
 * checks that one is the inverse of the other.
 */
using System.Windows;
using System.Windows.Media;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    public class Scaling2D : IScaling2D
    {
        public Scaling2D(Matrix toDevicePixels, Matrix fromDevicePixels)
        {
            ToDevicePixels = toDevicePixels;
            FromDevicePixels = fromDevicePixels;
        }

        public Matrix ToDevicePixels { get; private set; }

        public Matrix FromDevicePixels { get; private set; }
    }
}
