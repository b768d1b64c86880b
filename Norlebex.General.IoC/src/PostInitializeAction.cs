using System;
using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC
{
    /// <summary>
    /// Base for actions run once an object has been constructed; subclasses decide how the stored
    /// action is dispatched.
    /// </summary>
    public abstract class PostInitializeAction<TObject>
    {
        public abstract void DispatchPostAction(TObject initializedObject);

        /// <summary>
        /// Initializes a new instance of the <see cref="Norlebex.General.IoC.PostInitializeAction{TObject}"/> class.
        /// </summary>
        /// <param name="initializeAction">Initialize action to execute when one instance of <see cref="TObject"/>
        /// is constructed. Cannot be null.</param>
        protected internal PostInitializeAction(Action<TObject> initializeAction)
        {
            InitializeAction = initializeAction.ArgumentNotNull(nameof(initializeAction));
        }

        /// <summary>
        /// Gets the initialize action provided from constructor. Never null.
        /// </summary>
        protected Action<TObject> InitializeAction { get; private set; }
    }
}
