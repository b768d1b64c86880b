/*
 * Contract over a window handle hosting WPF content. It covers its composition target, root
 * visual, sizing to content and focus restoring, keyboard input sinks, and lifetime events, plus
 * hooks that see its window messages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace Norlebex.General.Presentation.Interop
{
    /// <summary>
    /// A window handle that hosts WPF content, with hooks into its messages.
    /// </summary>
    public interface IHwndSource : IDisposable, IWin32Window, IKeyboardInputSink
    {
        IHwndTarget CompositionTarget { get; }

        IEnumerable<IKeyboardInputSink> ChildKeyboardInputSink { get; }

        SizeToContent SizeToContent { get; set; }

        bool UsesPerPixelOpacity { get; }

        RestoreFocusMode RestoreFocusMode { get; }

        Visual RootVisual { get; set; }

        event EventHandler Disposed;

        event EventHandler SizeToContentChanged;

        event AutoResizedEventHandler AutoResized;

        /// <summary>
        /// Each hook is an HwndSourceHook and can mark a message as handled through its ref
        /// parameter.
        /// </summary>
        void AddHook(HwndSourceHook hook);

        void RemoveHook(HwndSourceHook hook);
    }
}
