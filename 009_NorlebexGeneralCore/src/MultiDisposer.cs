using System;
using System.Collections.Generic;

namespace Norlebex.General.Core
{
    /// <summary>
    /// Disposes everything added to it, the latest first.
    /// </summary>
    public class MultiDisposer : IDisposable
    {
        private readonly Stack<IDisposable> _disposables = new Stack<IDisposable>();

        public void Add(IDisposable disposable)
        {
            _disposables.Push(Guard.ArgumentNotNull(disposable, "disposable"));
        }

        public void Dispose()
        {
            while (_disposables.Count > 0)
            {
                _disposables.Pop().Dispose();
            }
        }
    }
}
