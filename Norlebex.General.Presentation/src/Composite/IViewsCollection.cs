using System.Collections.Generic;
using System.Collections.Specialized;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// A live, read-only list of views.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }
}
