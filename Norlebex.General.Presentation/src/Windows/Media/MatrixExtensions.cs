using System.Windows;
using System.Windows.Media;

namespace Norlebex.General.Presentation.Windows.Media
{
	/// <summary>
	/// Extension methods to provide <c>Matrix</c> with distance transformation method, etc.
	/// </summary>
	public static class MatrixExtensions
	{
		/// <summary>
		/// Transforms the <c>Matrix</c> with a <c>Size</c>, meaning it only applies scale transformation.
		/// </summary>
		/// <returns>Transformed <c>Size</c></returns>
		public static Size Transform (this Matrix matrix, Size size)
		{
			// Vector transforms ignore the matrix offset. For example, a scale of 1.5 turns 100x40
			// into 150x60, and a negative component would make the Size constructor throw.
			var vector = matrix.Transform (new Vector (size.Width, size.Height));
			return new Size (vector.X, vector.Y);
		}

		/// <summary>
		/// Transforms the <c>Matrix</c> with a <c>Rect</c>.
		/// </summary>
		/// <returns>Transformed <c>Rect</c></returns>
		public static Rect Transform (this Matrix matrix, Rect rect)
		{
			// Only two corners are mapped, so under rotation the result is not the bounding box of
			// the transformed rectangle.
			var topLeft = matrix.Transform (rect.TopLeft);
			var bottomRight = matrix.Transform (rect.BottomRight);
			return new Rect (topLeft, bottomRight);
		}
	}
}
