namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// The regions of a region manager, by name.
    /// </summary>
    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }

        void Add(string regionName, IRegion region);

        bool ContainsRegionWithName(string regionName);
    }
}
