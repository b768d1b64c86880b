using System;
using System.Windows.Threading;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// Extension methods for the <see cref="IDispatcher" /> interface.
    /// </summary>
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Dispatches an action with the specified reason.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="dispatchReason">The dispatch reason.</param>
        /// <param name="action">The action to dispatch.</param>
        /// <remarks>By using deferred invocation (dispatching), threading and notification problems can be avoided.</remarks>
        public static void DispatchAction(this IDispatcher dispatcher, DispatchReason dispatchReason, Action action)
        {
            // Passing no arguments means the action receives none when it is invoked.
            Guard.ArgumentNotNull(dispatcher, "dispatcher");

            dispatcher.BeginInvoke(action, dispatchReason.ToPriority());
        }

        /// <summary>
        /// Dispatches an action with a sender attached with the specified reason.This is useful to validate
        /// the original sender on dispatcher executation, for example to not disable a button if the sender has been different.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="dispatchReason">The dispatch reason.</param>
        /// <param name="action">The action do dispatch.</param>
        /// <param name="senderCallback">Callback which provides the original sender object.</param>
        /// <remarks>By using deferred invocation (dispatching), threading and notification problems can be avoided.</remarks>
        public static void DispatchAction(this IDispatcher dispatcher, DispatchReason dispatchReason, Action action, Func<object> senderCallback)
        {
            // senderCallback is called twice: once now, to capture the sender, and once on the
            // dispatcher thread, to compare with it.
            Guard.ArgumentNotNull(dispatcher, "dispatcher");

            dispatcher.BeginInvoke(
                new Action<object>((object originalSender) =>
                {
                    // The comparison uses reference equality, so the action runs only if the
                    // callback returns the same instance it returned at dispatch time.
                    if (originalSender == senderCallback())
                        action();
                }), dispatchReason.ToPriority(), senderCallback());
        }

        /// <summary>
        /// Dispatches an action once with the specified reason. Use this to dispatch similar notifications only
        /// one time. Further notification won't have any effect until the dispatch operation has been completed.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="dispatchRecord">The dispatch record which stores if a dispatch is pending.</param>
        /// <param name="dispatchReason">The dispatch reason.</param>
        /// <param name="action">The action to dispatch.</param>
        public static void DispatchActionOnce(this IDispatcher dispatcher, DispatchRecord dispatchRecord, DispatchReason dispatchReason, Action action)
        {
            // The dispatcher itself is not checked here, so a null dispatcher fails only when a
            // dispatch is actually registered.
            Guard.ArgumentNotNull(dispatchRecord, "dispatchRecord");

            // Only the caller that flips the record from unset to set queues an operation; every
            // other call before the reset is dropped.
            if (dispatchRecord.RegisterRequiredDispatch())
                dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The flag is cleared before the action runs, so a notification raised
                        // while the action runs queues a fresh dispatch rather than being lost.
                        dispatchRecord.ResetDispatchRequiredFlag();

                        action();
                    }),
                    dispatchReason.ToPriority());

            // do no need to dispatch
        }

        /// <summary>
        /// Executes all pending dispatch actions.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="minimalDispatcherPriority">Minimal dispatcher priority to execute.</param>
        /// <param name="maxDuration">Max duration to execute pending dispatch invocations before giving up to execute remaining actions.</param>
        public static void DoEvents(this IDispatcher dispatcher, DispatcherPriority minimalDispatcherPriority, TimeSpan maxDuration)
        {
            // Queuing an empty action at the given priority and waiting for it forces every queued
            // operation of higher priority to run first.
            Guard.ArgumentNotNull(dispatcher, "dispatcher");

            // If maxDuration elapses first, Invoke returns and the remaining operations stay
            // queued.
            dispatcher.Invoke(new Action(EmptyAction), maxDuration, minimalDispatcherPriority);
        }

        /// <summary>
        /// Executes all pending dispatch actions. This method is helpful to keep the UI responsive while executing
        /// long running code. It has the side effect to let run pending dispatch operations and does so even if
        /// the dispatcher is busy and would not execute them otherwise.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        public static void DoEvents(this IDispatcher dispatcher)
        {
            // Background sits below the input and render priorities, so one call flushes those
            // before returning.
            DoEvents(dispatcher, 
                    DispatcherPriority.Background,
                    TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// This is only a marker for DoEvents; its completion is the signal that the queue ahead of
        /// it has drained.
        /// </summary>
        static void EmptyAction()
        {
        }
    }
}
