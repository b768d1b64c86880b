using System.Windows.Threading;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// Why something is dispatched; each value is that of the <see cref="DispatcherPriority"/> it is dispatched with.
    /// </summary>
    public enum DispatchReason
    {
        DataChange = DispatcherPriority.DataBind
    }
}
