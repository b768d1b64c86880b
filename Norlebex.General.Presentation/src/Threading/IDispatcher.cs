using System;
using System.Windows.Threading;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// Runs delegates on the thread of a dispatcher (the UI thread).
    /// </summary>
    public interface IDispatcher
    {
        void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args);

        object Invoke(Delegate method, DispatcherPriority priority, params object[] args);

        object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args);

        void PushFrame(DispatcherFrame dispatcherFrame);

        bool CheckAccess();

        void AbortAllPendingOperations();
    }
}
