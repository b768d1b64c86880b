/*
 * Adapts an IDisposable or a plain action into a workflow screen, so disposing the screen runs the
 * given dispose logic through DelegateDisposable.
 */
using Norlebex.General.Core;

using System;

namespace Norlebex.General.Presentation.Workflows
{
    public class DisposableBasedWorkflowScreen : DelegateDisposable, IWorkflowScreen
    {
        public DisposableBasedWorkflowScreen(IDisposable disposable)
            : base(disposable.Dispose, true)
        {
        }

        public DisposableBasedWorkflowScreen(Action disposeAction)
            : base(disposeAction, true)
        {
        }
    }
}
