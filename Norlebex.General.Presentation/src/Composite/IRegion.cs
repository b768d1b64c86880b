namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// A named place in the user interface that shows views; some of them are active.
    /// </summary>
    public interface IRegion
    {
        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionManager Add(object view);

        IRegionManager Add(object view, string viewName);

        IRegionManager Add(object view, string viewName, bool createRegionManagerScope);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        object GetView(string viewName);

        IRegionManager RegionManager { get; set; }
    }
}
