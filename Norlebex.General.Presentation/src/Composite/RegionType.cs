namespace Norlebex.General.Presentation.Composite
{
    public enum RegionType
    {
        /// <summary>
        /// At most one view is active; activating one deactivates the other.
        /// </summary>
        SingleActiveView,

        /// <summary>
        /// Every view is active.
        /// </summary>
        AllActiveViews,

        /// <summary>
        /// Views are activated and deactivated one by one.
        /// </summary>
        MultipleActiveViews
    }
}
