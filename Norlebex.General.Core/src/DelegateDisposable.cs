using System;

namespace Norlebex.General.Core
{
    /// <summary>
    /// Runs an action each time it is disposed.
    /// </summary>
    public class DelegateDisposable : IDisposable
    {
        private readonly Action _disposeAction;
        private readonly bool _throwOnMultipleDispose;
        private bool _isDisposed;

        public DelegateDisposable(Action disposeAction)
            : this(disposeAction, false)
        {
        }

        /// <param name="throwOnMultipleDispose">True if a second Dispose throws instead of running the action again.</param>
        public DelegateDisposable(Action disposeAction, bool throwOnMultipleDispose)
        {
            _disposeAction = Guard.ArgumentNotNull(disposeAction, "disposeAction");
            _throwOnMultipleDispose = throwOnMultipleDispose;
        }

        public void Dispose()
        {
            if (_isDisposed && _throwOnMultipleDispose)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            _isDisposed = true;
            _disposeAction();
        }
    }
}
