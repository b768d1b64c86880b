using System;

namespace Norlebex.General.Presentation.Commands {
    ///<summary>
    /// A Command with no CommandParameter.
    ///</summary>
    public class Command : Command<object> {
        /// <summary>
        /// Initializes a new instance of the <see cref="Command"/> class.
        /// </summary>
        /// <param name="executeMethod">The execute method.</param>
        /// <param name="canExecuteMethod">The can execute method.</param>
        public Command(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Command"/> class.
        /// </summary>
        /// <param name="executeMethod">The execute method.</param>
        public Command(Action<object> executeMethod)
            : base(executeMethod) {
        }
    }
}
