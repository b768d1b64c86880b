using System;

namespace Norlebex.General.Presentation.Commands {
    ///<summary>
    /// Decorator of command for other type of parameter.
    ///</summary>
    public class CommandDecorator<TTargetParam> : CommandDecorator<TTargetParam, object> {
        /// <summary>
        /// The incoming parameter is ignored; parameterFunc supplies it, or default when null.
        /// </summary>
        public CommandDecorator(ICommand<TTargetParam> baseCommand, Func<TTargetParam> parameterFunc) 
            : base(baseCommand, p => parameterFunc == null ? default(TTargetParam) : parameterFunc()) {
        }
    }
}
