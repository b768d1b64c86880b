/*
 * Builds a command from delegates. CanExecute defers to the optional predicate and Execute to the
 * optional action.
 */
using System;
using System.Diagnostics;

namespace Norlebex.General.Presentation.Commands
{
    public class Command<T> : CommandBase<T>
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        public Command(Action<T> executeMethod)
            : this(executeMethod, null)
        {
        }

        public Command(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            // Either delegate may be null on its own. A command with neither would do nothing and
            // always report itself executable, so that case is rejected.
            if (executeMethod == null && canExecuteMethod == null)
            {
                throw new ArgumentException("At least one method has to be specified");
            }

            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        [DebuggerStepThrough]
        public override bool CanExecute(T parameter)
        {
            // With no predicate, the command is executable for any parameter.
            if (_canExecuteMethod == null)
            {
                return true;
            }

            return _canExecuteMethod(parameter);
        }

        [DebuggerStepThrough]
        public override void Execute(T parameter)
        {
            if (_executeMethod == null)
            {
                return;
            }

            _executeMethod(parameter);
        }
    }
}
