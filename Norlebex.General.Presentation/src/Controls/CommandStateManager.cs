using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Norlebex.General.Presentation.Commands;

namespace Norlebex.General.Presentation.Controls
{
	/// <summary>
	/// Helper class for the CommandParameter property refresh, for which there are no notifications.
	/// The refresh happens on the CommandParameterChanged event depending on the value of the property IsCommandParameterRefreshEnabled.
	/// </summary>
	public static class CommandStateManager
	{
		/// <summary>
		/// refresh command parameter property
		/// </summary>
		public static readonly DependencyProperty IsCommandParameterRefreshEnabledProperty = DependencyProperty.RegisterAttached(
			"IsCommandParameterRefreshEnabled",
			typeof(bool),
			typeof(CommandStateManager),
			new FrameworkPropertyMetadata(
				false,
				OnIsCommandParameterRefreshEnabledChanged));

		/// <summary>
		/// Thread relative instance of the notifiers monitor.
		/// </summary>
		[ThreadStatic]
		private static PropertyChangeNotifiersMonitor _notifiersMonitor;

		/// <summary>
		/// Returns value of the attached dependency property "IsCommandParameterRefreshEnabled".
		/// </summary>
		/// <param name="dp">The dependency object.</param>
		/// <returns>True if command parameters are to be updated, false otherwise.</returns>
		public static bool GetIsCommandParameterRefreshEnabled(DependencyObject dp)
		{
			return (bool)dp.GetValue(IsCommandParameterRefreshEnabledProperty);
		}

		/// <summary>
		/// Sets value of the attached dependency property "IsCommandParameterRefreshEnabled".
		/// </summary>
		/// <param name="dp">The dependency object.</param>
		/// <param name="value">New value.</param>
		public static void SetIsCommandParameterRefreshEnabled(DependencyObject dp, bool value)
		{
			dp.SetValue(IsCommandParameterRefreshEnabledProperty, value);
		}

		/// <summary>
		/// Called when IsCommandParameterRefreshEnabled property changes.
		/// </summary>
		/// <param name="sender">The object which triggered the property changed callback.</param>
		/// <param name="e">The event arguments for the callback.</param>
		private static void OnIsCommandParameterRefreshEnabledChanged(
			DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			if (sender == null)
			{
				return;
			}

			// Each monitor is bound to its thread's dispatcher, so elements on different UI
			// threads get separate monitors.
			var monitor = GetNotifiersMonitorForCurrentThread();
			monitor.DispatchCleanup();

			// A change to true registers a notification, and a change to false removes it.
			if ((bool)e.NewValue)
			{
				monitor.RegisterNotification(
					sender,
					new PropertyPath(ButtonBase.CommandParameterProperty),
					OnCommandParameterChanged);

				// Refreshing at once makes CanExecute reflect the current parameter without
				// waiting for its first change.
				OnCommandParameterChanged(sender, System.EventArgs.Empty);
			}
			else
			{
				monitor.RemoveRegistration(sender, OnCommandParameterChanged);
			}
		}

		/// <summary>
		/// Raises CanExecuteChanged event on the given command host. This method gets called on CommandParameterChanged events.
		/// </summary>
		/// <param name="sender">The object which triggered the property changed callback.</param>
		/// <param name="e">The event arguments for the callback.</param>
		private static void OnCommandParameterChanged(object sender, System.EventArgs e)
		{
			var dp = sender as DependencyObject;
			if (dp == null)
			{
				return;
			}

			// read the command associated
			var hostObject = dp.GetValue(ButtonBase.CommandProperty);
			// Only commands that implement IRaiseCanExecuteChanged are refreshed. Other commands,
			// or no command at all, are skipped.
			var irce = hostObject as IRaiseCanExecuteChanged;
			if (irce != null)
			{
				irce.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Gets the instance of the notifiers monitor for the current thread.
		/// </summary>
		/// <returns>instance of the notifiers monitor</returns>
		private static PropertyChangeNotifiersMonitor GetNotifiersMonitorForCurrentThread()
		{
			// A ThreadStatic field cannot use an initializer, because that would run on only one
			// thread. It is therefore created lazily for each thread.
			return _notifiersMonitor ?? (_notifiersMonitor = new PropertyChangeNotifiersMonitor(Dispatcher.CurrentDispatcher));
		}
	}
}
