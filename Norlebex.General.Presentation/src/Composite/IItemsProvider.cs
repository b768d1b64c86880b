using System.Collections;
using System.Collections.Specialized;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// Gives the items an item contains, as a list and as a changing collection.
    /// </summary>
    public interface IItemsProvider
    {
        IEnumerable GetItems(object item);

        INotifyCollectionChanged GetAsNotifyCollection(object item);
    }
}
