namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// Makes a region of a control.
    /// </summary>
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget);
    }
}
