/*
 * Matrices that map coordinates to device pixels and back again.
 */
using System.Windows.Media;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    public interface IScaling2D
    {
        Matrix ToDevicePixels { get; }

        Matrix FromDevicePixels { get; }
    }
}
