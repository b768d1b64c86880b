using System;

namespace Norlebex.General.IoC
{
    /// <summary>
    /// <see cref="PostInitializeAction{TObject}"/> that dispatches initialize action synchronously.
    /// </summary>
    /// <typeparam name="TObject">Type of the object to dispatch initialize action for.</typeparam>
    public class SynchronousPostInitializeAction<TObject> : PostInitializeAction<TObject>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Norlebex.General.IoC.SynchronousPostInitializeAction{TObject}"/> class.
        /// </summary>
        /// <param name="initializeAction">Initialize action to dispatch when calling <see cref="DispatchPostAction"/>.
        /// Cannot be null.</param>
        public SynchronousPostInitializeAction(Action<TObject> initializeAction)
            : base(initializeAction)
        {
        }

        /// <summary>
        /// Dispatches the request post action synchronously.
        /// </summary>
        /// <param name="initializedObject">Object to dispatch post action for.</param>
        public override void DispatchPostAction(TObject initializedObject)
        {
            // Runs on the caller's thread during resolution, so an exception here propagates out
            // of the resolve call.
            InitializeAction(initializedObject);
        }
    }
}
