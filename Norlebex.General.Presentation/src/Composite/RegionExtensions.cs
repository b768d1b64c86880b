/*
 * Adds a view and only then activates it, because activation throws for a view not yet in the
 * region.
 */
namespace Norlebex.General.Presentation.Composite
{
    public static class RegionExtensions
    {
        public static void AddAndActivate(this IRegion region, object view)
        {
            region.Add(view);
            region.Activate(view);
        }
    }
}
