/*
 * Handles native window messages for a custom-chrome window. One helper re-applies a maximized
 * window's bounds when they exceed its WPF render size. One maps a screen point to a hit-test code
 * for the border, caption or resize grip. One sizes the client area to the whole window or, when
 * maximized, to the monitor work area. The helpers share no state, and each reads the native
 * window through User32 calls.
 */
using System;
using System.Windows;
using Norlebex.General.Presentation.Windows.DpiScaling;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Windows.MessageHelpers
{
	public static class WindowContentSizeHelper
	{
		public static void EnsureWpfContentFitsWindowSize (Window window,
			FactoredScaling2D scaling, IntPtr windowHandle)
		{
			// Without scaling, pixels cannot be converted to DIPs, so nothing is done.
			if (scaling == null)
			{
				return;
			}

			var rect = User32.GetWindowRect (windowHandle);
			// Example: a 1920x1080 pixel window at a 1.5 device scale becomes 1280x720 DIPs.
			var dipCoordinates =
				scaling.FromDevicePixels.Transform (new Point (rect.Width, rect.Height));

			if (window.WindowState == WindowState.Maximized)
			{
				// The unchanged bounds are re-applied, without activating the window, only when
				// both dimensions exceed the render size.
				if (dipCoordinates.X > window.RenderSize.Width &&
					dipCoordinates.Y > window.RenderSize.Height)
				{
					User32.SetWindowPos (windowHandle, IntPtr.Zero, rect.left, rect.top, rect.Width, rect.Height,
						SetWindowPosFlags.SWP_NOACTIVATE);
				}
			}
		}
	}

	public class NCHitTestHelper
	{
		/// <summary>
		/// Indexed as [vertical, horizontal], each 0 for the top or left edge, 1 for the middle and
		/// 2 for the bottom or right edge.
		/// </summary>
		static readonly User32Api.HitTest[,] HitTestBorders = new[,]
		{
			{
				User32Api.HitTest.HT_TOPLEFT,
				User32Api.HitTest.HT_TOP,
				User32Api.HitTest.HT_TOPRIGHT
			},
			{
				User32Api.HitTest.HT_LEFT,
				User32Api.HitTest.HT_CLIENT,
				User32Api.HitTest.HT_RIGHT
			},
			{
				User32Api.HitTest.HT_BOTTOMLEFT,
				User32Api.HitTest.HT_BOTTOM,
				User32Api.HitTest.HT_BOTTOMRIGHT
			},
		};

		public static IntPtr HandleMessage (ChromeWindow window, WindowMessage windowMessage,
			Windows.DpiScaling.WindowScaling windowScaling, IntPtr hwnd,
			Interop.IParam lParam, Interop.IParam wParam, ref bool handled)
		{
			handled = true;
			// lParam packs the screen point as low and high 16-bit words, and the border test
			// below compares this screen point with the window rectangle.
			var clientMousePosition = new NativeMethods.POINT (lParam.ToLoShort (), lParam.ToHiShort ());
			var clientMousePos2 = User32.ScreenToClient (hwnd, clientMousePosition);
			var mousePosition = Interop.HwndSource.FromHwnd (hwnd).CompositionTarget
				.TransformFromDevice.Transform (new Point (clientMousePos2.x, clientMousePos2.y));

			// Mirrors X for right-to-left layout before the WPF hit test.
			if (window.FlowDirection == FlowDirection.RightToLeft)
			{
				mousePosition.X = window.ActualWidth - mousePosition.X;
			}

			var inputHitTestElement = window.InputHitTest (mousePosition) as DependencyObject;
			bool isCaption = false;
			if (inputHitTestElement != null)
			{
				// Don't move the window when the mouse is over a resize grip
				if (inputHitTestElement.FindVisualAncestor<System.Windows.Controls.Primitives.ResizeGrip>() != null)
				{
					handled = false;
					// Handled is reset to false, so the message goes on to default processing for
					// the grip.
					return new IntPtr ((int) User32Api.HitTest.HT_GROWBOX);
				}

				if (ChromeWindow.GetUseAsTitlebar (inputHitTestElement))
				{
					isCaption = true;
				}
			}

			var horizontalBorder = 1;
			var verticalBorder = 1;

			// Hit detection in the border
			var borderWidth = User32.GetSystemMetrics (User32Api.SystemMetric.SM_CXFRAME);
			var borderHeight = User32.GetSystemMetrics (User32Api.SystemMetric.SM_CYFRAME);

			var borderVector = windowScaling.Scaling.ToDevicePixels.Transform (new Vector (borderWidth, borderHeight));
			var borderThickness = new Thickness (borderVector.X, borderVector.Y, borderVector.X, borderVector.Y);

			var windowPosition = User32.GetWindowRect (hwnd);
			if (window.ResizeMode == ResizeMode.CanResize || window.ResizeMode == ResizeMode.CanResizeWithGrip)
			{
				if (window.WindowState == WindowState.Normal)
				{
					// Example: with the window's left edge at 100 and an 8 pixel frame, an X of
					// 105 gives column 0; with Y mid-window the result is the left-edge code.
					// Edges are tested only for a resizable window in normal state.
					if (clientMousePosition.x <= windowPosition.left + borderThickness.Left) horizontalBorder = 0;
					else if (clientMousePosition.x >= windowPosition.right - borderThickness.Right) horizontalBorder = 2;

					if (clientMousePosition.y <= windowPosition.top + borderThickness.Top) verticalBorder = 0;
					else if (clientMousePosition.y >= windowPosition.bottom - borderThickness.Bottom) verticalBorder = 2;
				}
			}

			var htLocation = HitTestBorders[verticalBorder, horizontalBorder];
			// Titlebar elements become caption only in the middle cell, so the edges take
			// precedence.
			if (htLocation == User32Api.HitTest.HT_CLIENT && isCaption)
			{
				htLocation = User32Api.HitTest.HT_CAPTION;
			}

			return new IntPtr ((int) htLocation);
		}
	}
	public static class NCCalcSizeHelper
	{
		// WVR_HREDRAW | WVR_VREDRAW
		const int ValidRectsRedraw = 0x0300;

		public static IntPtr HandleMessage (IntPtr hwnd, Interop.IParam lParam, Interop.IParam wParam,
			ChromeWindow chromeWindow, ref bool handled)
		{
			// When wParam is false, zero is returned and handled is left unchanged.
			if (wParam.ToBool ())
			{
				handled = true;

				var nccalcSizeParams = lParam.ToStructure<User32Api.NCCALCSIZE_PARAMS>();
				var rect = nccalcSizeParams.NewWindowRect;
				var style = User32.GetWindowStyle (hwnd);
				if (style.HasFlag (WindowStyles.WS_MAXIMIZE))
				{
					// Adapt the size of the client rect to the size of the work area of the monitor.
					// This keeps silverlight controls inside the visible borders
					// Even when a window has a custom WindowChrome or ResizeBorder with negative Thickness

					// Get the monitor on which the window rectangle is visible
					var hMonitor = User32.MonitorFromRect (ref rect, MonitorFlags.MONITOR_DEFAULTTONEAREST);

					// Get information about the work area of the monitor
					var monitorInformation = User32.GetMonitorInfo (hMonitor);
					rect = monitorInformation.rcWork;
					nccalcSizeParams.NewClientRect = rect;
				}
				else
				{
					// The client rect equals the proposed window rect, leaving no frame area.
					nccalcSizeParams.NewClientRect = new NativeMethods.RECT (rect.left, rect.top, rect.right,
						rect.bottom);
					nccalcSizeParams.SourceRect = nccalcSizeParams.DestinationRect =
						nccalcSizeParams.NewWindowRect;
				}

				// The edited structure is written back through lParam.
				lParam.ToPointer(nccalcSizeParams, true);

				return new IntPtr (ValidRectsRedraw);
			}
			return IntPtr.Zero;
		}
	}
}
