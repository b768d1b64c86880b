/*
 * Contract for holding regions by name and creating further managers.
 */
namespace Norlebex.General.Presentation.Composite
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager CreateRegionManager();
    }
}
