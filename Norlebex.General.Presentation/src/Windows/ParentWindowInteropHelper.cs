using System;
using System.Windows;
using System.Windows.Interop;
using Norlebex.General.Core;
using Norlebex.General.Core.Threading;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows
{
	public static class ParentWindowInteropHelper
	{
		/// <summary>
		/// Walks up the parent chain of the given window and returns the first window
		/// that is not a child window. If the given window is not a child window, it is returned itself.
		/// </summary>
		public static IntPtr GetTopmostParentWindow (IntPtr window)
		{
			// Find the parent and return if there is no parent
			var parent = window;
			// Stops at the first window without WS_CHILD. Gives IntPtr.Zero when window is zero or
			// when the parent chain ends before such a window.
			while (parent != IntPtr.Zero)
			{
				var style = User32.GetWindowLongPtr (parent, GetWindowLongs.GWL_STYLE, true).ToInt32 ();
				if ((style & WindowStyleConstants.WS_CHILD) != WindowStyleConstants.WS_CHILD)
				{
					break;
				}
				parent = SafeNativeMethods.GetParent (parent);
			}

			return parent;
		}

		/// <summary>
		/// Disables the owner of the specified, enabled window.
		/// Returns an IDisposable, that enables the owner again.
		/// The IDisposable will perform the enabling only if the owner is not already enabled.
		/// If the window does not have an owner or is disabled, no enabling/disabling will be performed.
		/// </summary>
		public static IDisposable EnsureOwnerDisabled (Window window)
		{
			Guard.ArgumentNotNull (window, "window");

			// Returned even when there is no owner, so callers can always dispose the result.
			var multiDisposer = new MultiDisposer ();

			var owner = new WindowInteropHelper (window).Owner;
			if (owner != IntPtr.Zero)
			{
				var parentOfOwner = GetTopmostParentWindow (owner);
				// A false result means the window was enabled before this call. Re-enabling is
				// registered only then, so nested dialogs leave an owner disabled while an outer
				// dialog still needs it.
				if (!UnsafeNativeMethods.EnableWindowNoThrow (parentOfOwner, false))
				{
					multiDisposer.Add (new DelegateDisposable (() =>
					{
						UnsafeNativeMethods.EnableWindowNoThrow (parentOfOwner, true);
					}));
				}

				// This is a work-around for a WPF-problem. STUPID, STUPID, STUPID WPF!
				// When the owner has WindowStyle="ToolWindow", and it is shown modal, it's owner
				// is disabled. - correct. But it's owners owner (e. g. main window) is also disabled.
				// If we now, in the owner, open a dialog with ShowInTaskbar=false
				// and ShowActivated=false, the activation of the dialog - done by
				// HwndSource.FromHwnd(new WindowInteropHelper(_dialog).Handle) - also
				// activates the main window behind the modal owner window.
				var ownerSource = HwndSource.FromHwnd (owner);
				if (ownerSource != null)
				{
					var ownerWindow = ownerSource.RootVisual as Window;
					if (ownerWindow != null)
					{
						multiDisposer.Add (ownerWindow.EnsureWindowModalDisabled ());
					}
				}
			}

			return multiDisposer;
		}
	}
}
