/*
 * Keeps the window's system menu in line with its state and styles, and shows that menu at a given
 * screen point. UpdateSystemMenu derives Normal, Maximized or Minimized from the style bits,
 * checking maximize first, then enables or grays Restore, Move, Size, Minimize and Maximize. The
 * show method runs the menu modally and posts the chosen command back to the window.
 */
using System;
using System.Windows;
using Norlebex.General.Presentation.Win32;
using static Norlebex.General.Presentation.Win32.User32Api;

namespace Norlebex.General.Presentation.Windows.SystemMenu
{
	public static class SystemMenuHelper
	{
		const MenuFlags MenuFlagEnabled = MenuFlags.ENABLED;
		const MenuFlags MenuFlagDisabled = MenuFlags.GRAYED | MenuFlags.DISABLED;

		public static void UpdateSystemMenu (IntPtr hwnd, ref WindowState currentWindowState,
			bool forceUpdate)
		{
			var style = User32.GetWindowStyle (hwnd);
			var windowState = WindowState.Normal;
			if (style.HasFlag (WindowStyles.WS_MAXIMIZE))
			{
				windowState = WindowState.Maximized;
			}
			else if (style.HasFlag (WindowStyles.WS_MINIMIZE))
			{
				windowState = WindowState.Minimized;
			}

			// The ref state is updated before the menu lookup, so it changes even when no system
			// menu is found. Pass forceUpdate to refresh after a style change that leaves the
			// state the same.
			if (currentWindowState != windowState || forceUpdate)
			{
				currentWindowState = windowState;

				var systemMenu = User32.GetSystemMenu (hwnd, false);
				if (IntPtr.Zero != systemMenu)
				{
					// On top-level windows these bits have the same values as WS_MINIMIZEBOX and
					// WS_MAXIMIZEBOX, so a set bit enables the matching item.
					var hiddenMinimize = style.HasFlag (WindowStyles.WS_GROUP);
					var hiddenMaximizeRestore = style.HasFlag (WindowStyles.WS_TABSTOP);
					var hasThickFrame = style.HasFlag (WindowStyles.WS_THICKFRAME);

					switch (windowState)
					{
						case WindowState.Normal:
							User32.EnableMenuItem (systemMenu, SystemCommand.RESTORE,
								MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MOVE,
								MenuFlagEnabled);
							// Size is offered only when the window has a sizing frame.
							User32.EnableMenuItem (systemMenu, SystemCommand.SIZE,
								hasThickFrame ? MenuFlagEnabled : MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MINIMIZE,
								hiddenMinimize ? MenuFlagEnabled : MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MAXIMIZE,
								hiddenMaximizeRestore ? MenuFlagEnabled : MenuFlagDisabled);
							break;
						case WindowState.Minimized:
							User32.EnableMenuItem (systemMenu, SystemCommand.RESTORE,
								MenuFlagEnabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MOVE,
								MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.SIZE,
								MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MINIMIZE,
								MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MAXIMIZE,
								hiddenMaximizeRestore ? MenuFlagEnabled : MenuFlagDisabled);
							break;
						case WindowState.Maximized:
							User32.EnableMenuItem (systemMenu, SystemCommand.RESTORE,
								MenuFlagEnabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MOVE,
								MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.SIZE,
								MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MINIMIZE,
								hiddenMinimize ? MenuFlagEnabled : MenuFlagDisabled);
							User32.EnableMenuItem (systemMenu, SystemCommand.MAXIMIZE,
								MenuFlagDisabled);
							break;
					}
				}
			}
		}

		public static void ShowSystemMenuPhysicalCoordinates (IntPtr hwnd, NativeMethods.POINT screenPoint)
		{
			if (hwnd == IntPtr.Zero || !User32.IsWindow (hwnd))
			{
				return;
			}

			// TPM_RETURNCMD makes the call return the chosen command ID instead of sending it, and
			// zero means the menu was dismissed.
			var systemMenuInt = (int) User32.TrackPopupMenuEx (
				User32.GetSystemMenu (hwnd, false),
				TrackPopupMenu.TPM_RETURNCMD,
				screenPoint.x,
				screenPoint.y,
				hwnd,
				IntPtr.Zero);
			if (systemMenuInt != 0)
			{
				// Posting SYSCOMMAND lets the window carry out the chosen item through its normal
				// command handling.
				User32.PostMessage (hwnd, WindowMessage.SYSCOMMAND, new IntPtr (systemMenuInt), IntPtr.Zero);
			}
		}
	}
}
