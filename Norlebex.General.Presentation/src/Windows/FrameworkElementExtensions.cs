using System.Windows;

namespace Norlebex.General.Presentation.Windows
{
	/// <summary>
	/// Extension methods to provide <c>FrameworkElement</c>s with screen positions.
	/// </summary>
	public static class FrameworkElementExtensions
	{
		/// <summary>
		/// Gets a system <c>Rectangle</c> from a <c>FrameworkElement</c>.
		/// </summary>
		/// <remarks>
		/// units: Screen coordinates.
		/// </remarks>
		/// <returns>System <c>Rectangle</c> for <paramref name="frameworkElement"/>.</returns>
		public static Rect GetBoundingRectOnScreen (this FrameworkElement frameworkElement)
		{
			// Both corners map to screen pixels, so DPI scaling and transforms are included.
			// PointToScreen throws if the element is not connected to a presentation source.
			return new Rect(frameworkElement.PointToScreen(TopLeftPoint),
											frameworkElement.PointToScreen(new Point(
												frameworkElement.ActualWidth, frameworkElement.ActualHeight)));
		}

		static readonly Point TopLeftPoint = new Point (0, 0);
	}
}
