/*
 * Carries the views that left and the views that joined a region's active set in one notification.
 * The constructor keeps both sequences as given, without copying them, and exposes them read-only.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// Original Post see
    /// http://compositewpf.codeplex.com/workitem/13296
    /// </summary>
    public class RegionActiveViewsChangedEventArgs : EventArgs
    {
        private readonly IEnumerable<object> _deactivatedViews;
        private readonly IEnumerable<object> _activatedViews;

        public RegionActiveViewsChangedEventArgs(IEnumerable<object> deactivatedViews, IEnumerable<object> activatedViews)
        {
            _deactivatedViews = deactivatedViews;
            _activatedViews = activatedViews;
        }

        public IEnumerable<object> DeactivatedViews => _deactivatedViews;

        public IEnumerable<object> ActivatedViews => _activatedViews;
    }
}
