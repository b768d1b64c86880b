/*
 * Adapts the untyped ICommand interface to a typed parameter. The explicit ICommand members cast
 * the incoming object to T and forward it to the abstract typed CanExecute and Execute that
 * subclasses supply. RaiseCanExecuteChanged lets callers fire CanExecuteChanged on demand.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Norlebex.General.Presentation.Commands
{
    public abstract class CommandBase<T> : ICommand<T>, IRaiseCanExecuteChanged
    {
        private static readonly Boolean IsValueType = typeof(T).IsValueType;
        private static readonly Boolean IsNullable = Nullable.GetUnderlyingType(typeof(T)) != null;

        public abstract Boolean CanExecute(T parameter);

        [DebuggerStepThrough]
        public abstract void Execute(T parameter);

        public event EventHandler CanExecuteChanged;

        [DebuggerStepThrough]
        Boolean ICommand.CanExecute(Object parameter)
        {
            // A null cannot reach a non-nullable value type such as int except as default(T),
            // which would be 0. In that case the typed check is skipped and the settable
            // CanExecuteIfParameterIsNull answer is returned. Execute has no such guard and passes
            // default(T).
            if (parameter == null && IsValueType && !IsNullable)
            {
                return CanExecuteIfParameterIsNull;
            }

            return CanExecute(GetSafeCastedParameter(parameter));
        }

        [DebuggerStepThrough]
        void ICommand.Execute(Object parameter)
        {
            Execute(GetSafeCastedParameter(parameter));
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [DebuggerStepThrough]
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        public Boolean CanExecuteIfParameterIsNull { get; set; }

        protected virtual void OnCanExecuteChanged()
        {
            // Copies the delegate to a local so that an unsubscribe between the null check and the
            // call cannot leave it null.
            EventHandler handler = CanExecuteChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected T GetSafeCastedParameter(object parameter)
        {
            if (parameter != null)
            {
                // An argument of any other type, such as a string for a Command<int>, becomes
                // default(T) instead of causing an InvalidCastException.
                if (parameter is T || typeof(T).IsAssignableFrom(parameter.GetType()))
                {
                    return (T)parameter;
                }
            }

            return default(T);
        }
    }
}
