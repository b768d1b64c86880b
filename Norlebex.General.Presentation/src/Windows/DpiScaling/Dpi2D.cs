using System;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    /// <summary>
    /// Horizontal and vertical dots per inch; two values with the same X and Y are equal.
    /// </summary>
    public struct Dpi2D : IEquatable<Dpi2D>
    {
        public Dpi2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public bool Equals(Dpi2D other) => X.Equals(other.X) && Y.Equals(other.Y);

        public override bool Equals(object obj) => obj is Dpi2D other && Equals(other);

        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();

        /// <summary>
        /// The scaling from the second resolution to the first.
        /// </summary>
        public static FactoredScaling2D operator /(Dpi2D dividend, Dpi2D divisor)
        {
            return new FactoredScaling2D(dividend.X / divisor.X, dividend.Y / divisor.Y);
        }
    }
}
