using System;

namespace Norlebex.General.Presentation.Commands
{
    /// <summary>
    /// An base class for decorating an instance of <see cref="CommandBase&lt;TTargetParam&gt;"/>
    /// to expose an <see cref="CommandBase&lt;TSourceParam&gt;"/>.
    /// </summary>
    /// <typeparam name="TTargetParam">The type of parameter the decorated base command expects.</typeparam>
    /// <typeparam name="TSourceParam">The type of parameter this command decorator expects.</typeparam>
    public class CommandDecorator<TTargetParam, TSourceParam> : CommandBase<TSourceParam>, IDisposable
        where TSourceParam : class
    {
        private readonly ICommand<TTargetParam> _baseCommand;

        private readonly Func<TSourceParam, TTargetParam> _parameterFunc;

        /// <summary>
        /// The converter runs on every CanExecute and Execute call; nothing is cached.
        /// </summary>
        public CommandDecorator(ICommand<TTargetParam> baseCommand, Func<TSourceParam, TTargetParam> parameterFunc)
        {
            _baseCommand = baseCommand;
            _parameterFunc = parameterFunc;

            // The base command's event holds a reference to this decorator until Dispose removes
            // the handler.
            _baseCommand.CanExecuteChanged += OnBaseCommandCanExecuteChanged;
        }

        /// <summary>
        /// Can execute indirectly the decorated execute command.
        /// </summary>
        /// <param name="parameter">The parameter of type <typeparamref name="TSourceParam"/> that need to be converted.</param>
        /// <returns>Whether the decorated command can execute with the converted parameter.</returns>
        public override bool CanExecute(TSourceParam parameter)
        {
            // The base command is asked with the converted value, never with the source parameter.
            var convertedParam = GetRealParameter(parameter);
            return _baseCommand.CanExecute(convertedParam);
        }

        /// <summary>
        /// Executes the execution method of the decorated command, converting the parameter of type 
        /// <typeparamref name="TSourceParam"/> using the function delegate passed at command instantiation.
        /// </summary>
        /// <param name="parameter">The parameter of type <typeparamref name="TSourceParam"/> that need to be converted.</param>
        public override void Execute(TSourceParam parameter)
        {
            var convertedParam = GetRealParameter(parameter);
            _baseCommand.Execute(convertedParam);
        }

#region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing only detaches the forwarded CanExecuteChanged handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _baseCommand.CanExecuteChanged -= OnBaseCommandCanExecuteChanged;
            }
        }
#endregion

        protected virtual void OnBaseCommandCanExecuteChanged(object sender, EventArgs e)
        {
            RaiseCanExecuteChanged();
        }

        private TTargetParam GetRealParameter(object parameter)
        {
            if (_parameterFunc == null)
            {
                // Without a converter the base command always receives default(TTargetParam), such
                // as null or 0.
                return default(TTargetParam);
            }

            // A null source parameter reaches the converter as null, so the converter has to
            // accept null.
            return _parameterFunc(parameter as TSourceParam);
        }
    }
}
