using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Norlebex.General.Presentation.Collections
{
    /// <summary>
    /// A live list that can only be read, and tells its changes.
    /// </summary>
    public interface IReadOnlyObservableCollection<out T> : IReadOnlyList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
    }
}
