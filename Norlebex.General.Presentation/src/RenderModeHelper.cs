using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Norlebex.General.Presentation
{
    /// <summary>
    /// The render mode is applied only when the visual is currently hosted in an HwndSource.
    /// Otherwise this does nothing.
    /// </summary>
    public static class RenderModeHelper
    {
        #region Public Methods

        /// <summary>
        /// Applies the specified visual rendering mode to the associated <see cref="HwndTarget" />.
        /// </summary>
        /// <param name="visual">The specified visual.</param>
        /// <param name="renderMode">The visual rendering mode to apply.</param>
        public static void ApplyRenderModeToVisual(this Visual visual, RenderMode renderMode)
        {
            var hwndSource = PresentationSource.FromVisual(visual) as HwndSource;
            if (hwndSource != null)
            {
                var hwndTarget = hwndSource.CompositionTarget;
                if (hwndTarget != null)
                {
                    hwndTarget.RenderMode = renderMode;
                }
            }
        }
        #endregion
    }
}
