using System.Collections.ObjectModel;

namespace Norlebex.General.Presentation.Collections
{
    /// <summary>
    /// An observable collection that can be handed out as read-only.
    /// </summary>
    public class BulkObservableCollection<T> : ObservableCollection<T>, IReadOnlyObservableCollection<T>
    {
    }
}
