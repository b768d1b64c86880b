/*
 * Adjusts a WPF window's Win32 style bits to match its WindowStyle and ResizeMode. HandleMessage
 * edits the new style inside a style-changing message's STYLESTRUCT before Windows applies it,
 * while UpdateWindowStyle rewrites the style of an existing window directly. Both go through the
 * Ensure methods, which set or clear the frame bits and then add the resize bits, but only for
 * resizable modes.
 */
using System;
using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Win32;
using Norlebex.General.Presentation.Windows.WindowChrome;

namespace Norlebex.General.Presentation.Windows.MessageHelpers
{
    public static class StyleChangeHelper
    {
        private const WindowStyles DefaultWindowStyle = WindowStyles.WS_GROUP;
        private const WindowStyles AnimatedWindowStateWindowStyle = WindowStyles.WS_BORDER | WindowStyles.WS_DLGFRAME | WindowStyles.WS_GROUP;

        public static void HandleMessage(IParam lParam, IParam wParam, System.Windows.ResizeMode resizeMode, System.Windows.WindowStyle windowStyle)
        {
            // Only changes to the basic style are adjusted; extended-style changes pass through
            // unchanged.
            if (wParam.ToEnum<GetWindowLongs>() == GetWindowLongs.GWL_STYLE)
            {
                var ss = lParam.ToStructure<User32Api.STYLESTRUCT>();

                // For a window without WPF chrome, the frame bits are kept and completed only when
                // the requested style already has a caption, and stripped otherwise. Writing the
                // edited struct back through lParam is what changes the style Windows applies.
                if (windowStyle == System.Windows.WindowStyle.None)
                {
                    if (ss.New.HasFlag(WindowStyles.WS_CAPTION))
                        ss.New = EnsureAnimatedWindowStateWindowStyle(resizeMode, ss.New);
                    else
                        ss.New = EnsureDefaultWindowStyle(resizeMode, ss.New);
                    lParam.ToPointer(ss);
                }
                else
                {
                    // For a chromed window, NoResize clears both the minimize and maximize boxes,
                    // CanMinimize clears only the maximize box, and every other mode adds WS_GROUP
                    // and WS_TABSTOP.
                    switch (resizeMode)
                    {
                        case System.Windows.ResizeMode.NoResize:
                            ss.New = ss.New & ~(WindowStyles.WS_MAXIMIZEBOX | WindowStyles.WS_MINIMIZEBOX);
                            break;
                        case System.Windows.ResizeMode.CanMinimize:
                            ss.New = ss.New & ~WindowStyles.WS_MAXIMIZEBOX;
                            break;
                        default:
                            ss.New = ss.New | WindowStyles.WS_GROUP | WindowStyles.WS_TABSTOP;
                            break;
                    }
                }
                lParam.ToPointer(ss);
            }
        }

        public static void UpdateWindowStyle(IntPtr hwnd, System.Windows.ResizeMode resizeMode)
        {
            // A window that has no handle yet is skipped.
            if (hwnd == IntPtr.Zero)
                return;

            var styles = User32.GetWindowStyle(hwnd);
            // Always applies the animated variant, whatever the window's WindowStyle, so
            // WS_BORDER, WS_DLGFRAME and WS_GROUP are added.
            User32.SetWindowStyle(hwnd, EnsureAnimatedWindowStateWindowStyle(resizeMode, styles));
        }

        public static WindowStyles EnsureAnimatedWindowStateWindowStyle(System.Windows.ResizeMode resizeMode, WindowStyles windowStyle)
        {
            return TryApplyMaximizeAndResizeStyles(resizeMode, windowStyle | AnimatedWindowStateWindowStyle);
        }

        /// <summary>
        /// Clears WS_BORDER and WS_DLGFRAME, adds WS_GROUP and then applies the resize bits; for
        /// CanResize, a bordered style ends up without a border and with WS_GROUP, WS_TABSTOP and
        /// WS_THICKFRAME.
        /// </summary>
        public static WindowStyles EnsureDefaultWindowStyle(System.Windows.ResizeMode resizeMode, WindowStyles windowStyle)
        {
            return TryApplyMaximizeAndResizeStyles(resizeMode, (windowStyle & ~(WindowStyles.WS_BORDER | WindowStyles.WS_DLGFRAME)) | DefaultWindowStyle);
        }

        /// <summary>
        /// CanResize and CanResizeWithGrip get the maximize-box bit and the sizing frame;
        /// CanMinimize and NoResize add nothing, so they cannot be maximized.
        /// </summary>
        private static WindowStyles TryApplyMaximizeAndResizeStyles(System.Windows.ResizeMode resizeMode, WindowStyles windowStyle)
        {
            // The bits are only ever added, never removed, so a style that already has them keeps
            // them even under NoResize.
            if (resizeMode != System.Windows.ResizeMode.NoResize && resizeMode != System.Windows.ResizeMode.CanMinimize)
            {
                windowStyle |= WindowStyles.WS_TABSTOP | WindowStyles.WS_THICKFRAME;
            }
            return windowStyle;
        }
    }
}
