using System;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// A wrapper class for a Thread withDispatcher.
    /// </summary>
    public sealed class ThreadDispatcher : IDisposable
    {
        /// <summary>
        /// Groups the result which might exist and/or an exception generated while executing.
        /// </summary>
        private class InvokeResult
        {
            public object Result { get; set; }
            public Exception InvokeException { get; set; }
        }

        Thread _dispatcherThread;
        AutoResetEvent _dispatcherSetEvent;

        public ThreadDispatcher(string threadName)
        {
            // The constructor blocks on this event until the new thread has created its
            // Dispatcher, so the Dispatcher property is never null after construction.
            _dispatcherSetEvent = new AutoResetEvent(false);

            _dispatcherThread = new Thread(DispatcherThreadMain);
            // The thread must be single-threaded apartment (STA) for WPF objects created on it.
            _dispatcherThread.SetApartmentState(ApartmentState.STA);
            _dispatcherThread.Start();

            // The name is set after Start, while the thread may already be running.
            if (!String.IsNullOrEmpty(threadName))
                _dispatcherThread.Name = threadName;

            _dispatcherSetEvent.WaitOne();
        }

        public ThreadDispatcher()
            : this(null)
        {
        }

        /// <summary>
        /// The <see cref="Dispatcher"/> which belongs to this class.
        /// </summary>
        public Dispatcher Dispatcher { get; private set; }

        /// <summary>
        /// Gets the generated thread id.
        /// </summary>
        /// <value>The thread id.</value>
        public int ThreadId
        {
            get
            {
                if (_dispatcherThread == null)
                    return -1;

                // GetHashCode is returned here, not ManagedThreadId; the value is -1 after
                // Dispose.
                return _dispatcherThread.GetHashCode();
            }
        }

        /// <summary>
        /// Invokes the delegate and rethrows possible exceptions in that thread. This will properly clean up the
        /// stacktrace in order to have it available on the original thread.
        /// </summary>
        /// <param name="theDelegate">The delegate to invoke.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The object which has been returned by the delegate method.</returns>
        public object InvokeWithRethrow(Delegate theDelegate, params object[] parameters)
        {
            // The delegate runs inside InvokeAndCatchException, so its exception comes back as
            // data rather than crossing Dispatcher.Invoke wrapped.
            var invokeResult = (InvokeResult) Dispatcher.Invoke(new Func<Delegate, object[], InvokeResult>(InvokeAndCatchException), theDelegate, parameters);
            if (invokeResult.InvokeException != null)
            {
                // Without this, rethrowing replaces the stack trace of the dispatcher thread with
                // the rethrow site here.
                PreserveStackTrace(invokeResult.InvokeException);
                throw invokeResult.InvokeException;
            }

            return invokeResult.Result;
        }

        public void Dispose()
        {
            if (_dispatcherThread != null)
            {
                // Shutdown is queued at Send priority and Join waits for Dispatcher.Run to return,
                // so the thread has ended before the event is closed.
                Dispatcher.BeginInvokeShutdown(DispatcherPriority.Send);
                _dispatcherThread.Join();
                _dispatcherThread = null;
            }

            if (_dispatcherSetEvent != null)
            {
                _dispatcherSetEvent.Close();
                _dispatcherSetEvent = null;
            }
        }

        private static void PreserveStackTrace(Exception exception)
        {
            // This relies on a non-public framework method found by name through reflection; if it
            // is absent, GetMethod returns null and the call throws.
            typeof(Exception).GetMethod("InternalPreserveStackTrace", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(exception, null);
        }

        private void DispatcherThreadMain()
        {
            Dispatcher = Dispatcher.CurrentDispatcher;
            // The Dispatcher property is published before the event is set, so the constructor
            // sees the value once WaitOne returns.
            _dispatcherSetEvent.Set();

            Dispatcher.Run();
        }

        private static InvokeResult InvokeAndCatchException(Delegate theDelegate, object[] parameters)
        {
            try
            {
                var invokeResult = theDelegate.DynamicInvoke(parameters);
                return new InvokeResult
                    {
                        Result = invokeResult
                    };
            }
            catch (TargetInvocationException ex)
            {
                return new InvokeResult
                    {
                        InvokeException = ex.InnerException
                    };
            }
        }
    }
}
