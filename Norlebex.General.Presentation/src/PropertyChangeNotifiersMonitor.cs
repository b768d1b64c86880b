using Norlebex.General.Core;
using Norlebex.General.Presentation.Threading;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace Norlebex.General.Presentation
{
    /// <summary>
    /// A useful helper class that simplifies usage of memory-safe PropertyChangeNotifiers
    /// </summary>
    /// <remarks>
    /// This helper will take part of the hairy "RegisterNotification()" stuff away by maintaining
    /// the bindings itself and allows multiple of bindings to be registered since it encapsulates
    /// them in a collection.
    /// However, when memory-leaks and/or binding problems occur it's recommended to instantiate the PropertyChangeNotifiers yourself
    /// to find out the reasons.
    /// </remarks>
    public class PropertyChangeNotifiersMonitor
    {
        /// <summary>
        /// The notifier list is not synchronized, so calls are expected on this dispatcher's
        /// thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private readonly DispatchRecord _dispatchRecord = new DispatchRecord();
        private readonly List<PropertyChangeNotifier> _notifiers =
            new List<PropertyChangeNotifier>();

        /// <summary>
        /// Initializes a new instance of the PropertyChangeNotifiersMonitor class
        /// </summary>
        /// <param name="dispatcher">The dispatcher to use when performing the cleanup</param>
        public PropertyChangeNotifiersMonitor(Dispatcher dispatcher)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, nameof(dispatcher));
        }

        /// <summary>
        /// Performs a background cleanup of notifiers that monitored properties were already
        /// garbage collected on by using <see cref="PropertyChangeNotifier.IsAlive"/>
        /// </summary>
        public void DispatchCleanup()
        {
            // RegisterRequiredDispatch lets only one cleanup be queued at a time, however many
            // requests arrive before it runs.
            if (_dispatchRecord.RegisterRequiredDispatch())
            {
                // SystemIdle priority delays the cleanup until the dispatcher has no other work to
                // do.
                _dispatcher.BeginInvoke(new System.Action(PerformCleanup), DispatcherPriority.SystemIdle);
            }
        }

        /// <summary>
        /// Registers a new PropertyChangeNotifier and monitors it for a PropertyName.
        /// </summary>
        /// <param name="control">The Control</param>
        /// <param name="propertyName">The Name of the property that is monitored</param>
        /// <param name="valueChangedHandler">The handler that'll get notified when the property changed</param>
        public void RegisterNotification(DependencyObject control, string propertyName, System.EventHandler valueChangedHandler)
        {
            var notifier = new PropertyChangeNotifier(control, propertyName, valueChangedHandler);
            _notifiers.Add(notifier);
        }

        /// <summary>
        /// Registers a new PropertyChangeNotifier and monitors it for a PropertyName.
        /// </summary>
        /// <param name="control">The Control</param>
        /// <param name="propertyPath">The PropertyPath that is monitored</param>
        /// <param name="valueChangedHandler">The handler that'll get notified when the property changed</param>
        public void RegisterNotification(DependencyObject control, PropertyPath propertyPath, System.EventHandler valueChangedHandler)
        {
            var notifier = new PropertyChangeNotifier(control, propertyPath, valueChangedHandler);
            _notifiers.Add(notifier);
        }

        public void RemoveRegistration(DependencyObject control, System.EventHandler valueChangedHandler)
        {
            // The loop iterates over a copy so that entries can be removed from the list during
            // the loop.
            foreach (var notifier in _notifiers.ToArray())
            {
                if (notifier.MatchesRegistration(control, valueChangedHandler))
                {
                    notifier.Dispose();
                    _notifiers.Remove(notifier);
                }
            }
        }

        private void PerformCleanup()
        {
            // The flag is reset before the sweep, so a request that arrives during cleanup
            // schedules a new dispatch.
            if (_dispatchRecord.ResetDispatchRequiredFlag())
            {
                foreach (var notifier in _notifiers.ToArray())
                {
                    if (!notifier.IsAlive)
                    {
                        notifier.Dispose();
                        _notifiers.Remove(notifier);
                    }
                }
            }
        }
    }
}
