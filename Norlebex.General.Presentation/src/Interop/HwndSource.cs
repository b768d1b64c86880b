/*
 * Wraps a WPF framework HwndSource and forwards its handle, properties, events, disposal and
 * keyboard-sink calls to that wrapped instance. Window hooks are multiplexed: one private Hook
 * method is subscribed to the inner source when the first hook is added and unsubscribed when the
 * last one is removed, and it relays every message to the stored handlers with the message number
 * cast to WindowMessage. The implicit conversions and the From and FromHwnd helpers map null to
 * null and otherwise build a new wrapper on each call. Each wrapper therefore keeps its own hook
 * list, but all wrappers of one inner source share its disposal.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Norlebex.General.Presentation.Win32;
using Message = Norlebex.General.Presentation.Win32.WindowMessage;

namespace Norlebex.General.Presentation.Interop
{
    /// <summary>
    /// Represents a Windows message-handling HwndSource object that can be used in a WPF application.
    /// </summary>
    public sealed class HwndSource : IHwndSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HwndSource"/> class.
        /// </summary>
        /// <param name="hwndSourceParameters">The HWND source parameters.</param>
        public HwndSource(HwndSourceParameters hwndSourceParameters) : this(new global::System.Windows.Interop.HwndSource(hwndSourceParameters))
        {
        }

        /// <summary>
        /// Private so that callers go through the public constructor or the implicit conversions,
        /// which handle null before a wrapper is built.
        /// </summary>
        private HwndSource(global::System.Windows.Interop.HwndSource hwndSource)
        {
            _hwndSource = hwndSource;
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Invalidates the resources used by this HwndSource object and reclaims system resources.
        /// </summary>
        public void Dispose()
        {
            // The inner source is shared by every wrapper made from it, so disposing through any
            // of them disposes it for all.
            _hwndSource.Dispose();
        }

        #endregion
        
        #region Implementation of IWin32Window

        /// <summary>
        /// Gets the window handle.
        /// </summary>
        /// <returns>
        /// Pointer to the handle of the window.
        /// </returns>
        public IntPtr Handle
        {
            get
            {
                return _hwndSource.Handle;
            }
        }

        #endregion

        #region Implementation of IKeyboardInputSink

        
        /// <summary>
        /// The keyboard-sink members are explicit implementations: they are reachable only through
        /// IKeyboardInputSink and all forward to the wrapped source.
        /// </summary>
        IKeyboardInputSite IKeyboardInputSink.RegisterKeyboardInputSink(IKeyboardInputSink sink)
        {
            return GetKeyboardInputSink().RegisterKeyboardInputSink(sink);
        }

        bool IKeyboardInputSink.TranslateAccelerator(ref global::System.Windows.Interop.MSG msg, ModifierKeys modifiers)
        {
            return GetKeyboardInputSink().TranslateAccelerator(ref msg, modifiers);
        }

        bool IKeyboardInputSink.TabInto(TraversalRequest request)
        {
            return GetKeyboardInputSink().TabInto(request);
        }

        bool IKeyboardInputSink.OnMnemonic(ref global::System.Windows.Interop.MSG msg, ModifierKeys modifiers)
        {
            return GetKeyboardInputSink().OnMnemonic(ref msg, modifiers);
        }
        
        bool IKeyboardInputSink.TranslateChar(ref global::System.Windows.Interop.MSG msg, ModifierKeys modifiers)
        {
            return GetKeyboardInputSink().TranslateChar(ref msg, modifiers);
        }
        
        bool IKeyboardInputSink.HasFocusWithin()
        {
            return GetKeyboardInputSink().HasFocusWithin();
        }
        
        IKeyboardInputSite IKeyboardInputSink.KeyboardInputSite
        {
            get
            {
                return GetKeyboardInputSink().KeyboardInputSite;
            }

            set
            {
                GetKeyboardInputSink().KeyboardInputSite = value;
            }
        }

        #endregion


        public IHwndTarget CompositionTarget
        {
            get
            {
                // A new HwndTarget wrapper is created on every read, so two reads return different
                // objects around the same framework target.
                return new HwndTarget(_hwndSource.CompositionTarget);
            }
        }

        public IEnumerable<IKeyboardInputSink> ChildKeyboardInputSink
        {
            get
            {
                return _hwndSource.ChildKeyboardInputSinks;
            }
        }

        public SizeToContent SizeToContent
        {
            get
            {
                return _hwndSource.SizeToContent;
            }

            set
            {
                _hwndSource.SizeToContent = value;
            }
        }

        public bool UsesPerPixelOpacity
        {
            get
            {
                return _hwndSource.UsesPerPixelOpacity;
            }
        }

        public RestoreFocusMode RestoreFocusMode
        {
            get
            {
                return _hwndSource.RestoreFocusMode;
            }
        }

        public Visual RootVisual
        {
            get
            {
                return _hwndSource.RootVisual;
            }

            set
            {
                _hwndSource.RootVisual = value;
            }
        }

        /// <summary>
        /// Guards AddHook and RemoveHook, so that checking whether Hooks is empty and updating it
        /// happen as one step.
        /// </summary>
        private readonly object _lock = new object();

        public event EventHandler Disposed
        {
            add
            {
                _hwndSource.Disposed += value;
            }

            remove
            {
                _hwndSource.Disposed -= value;
            }
        }

        public event EventHandler SizeToContentChanged
        {
            add
            {
                _hwndSource.SizeToContentChanged += value;
            }

            remove
            {
                _hwndSource.SizeToContentChanged -= value;
            }
        }

        public event AutoResizedEventHandler AutoResized
        {
            add
            {
                _hwndSource.AutoResized += value;
            }

            remove
            {
                _hwndSource.AutoResized -= value;
            }
        }

        public void AddHook(HwndSourceHook hook)
        {
            lock (_lock)
            {
                // A null Hooks means no handler is stored yet, so Hook is subscribed to the inner
                // source just once. Example: adding A subscribes Hook; adding B only extends Hooks
                // to A+B; removing A leaves B; removing B empties Hooks and unsubscribes Hook.
                if (Hooks == null)
                {
                    _hwndSource.AddHook(Hook);
                }

                Hooks += hook;
            }
        }

        public void RemoveHook(HwndSourceHook hook)
        {
            lock (_lock)
            {
                Hooks -= hook;

                // Once the last handler is removed, Hook is detached so that the inner source
                // stops calling into this wrapper.
                if (Hooks == null)
                {
                    _hwndSource.RemoveHook(Hook);
                }
            }
        }

        public static HwndSource From(global::System.Windows.Window window)
        {
            // A Window is also a Visual, but the Window-typed implicit operator is the more
            // specific one and is the one chosen here.
            return window;
        }

        public static HwndSource From(Visual visual)
        {
            return visual;
        }

        public static HwndSource FromHwnd(IntPtr hwnd)
        {
            // The framework FromHwnd yields null when no HwndSource owns the handle, and the
            // implicit conversion passes that null through.
            return global::System.Windows.Interop.HwndSource.FromHwnd(hwnd);
        }


      

        public static implicit operator HwndSource(global::System.Windows.Interop.HwndSource hwndSource)
        {
            if (hwndSource == null)
            {
                return null;
            }

            return new HwndSource(hwndSource);
        }

        public static implicit operator HwndSource(Visual visual)
        {
            if (visual == null)
            {
                return null;
            }

            // FromVisual gives null for a visual that is not connected to a presentation source,
            // and the as-cast gives null for a non-HwndSource one. In both cases the implicit
            // conversion to this wrapper turns that null into a null result.
            return (HwndSource)(PresentationSource.FromVisual(visual) as global::System.Windows.Interop.HwndSource);
        }

        public static implicit operator HwndSource(global::System.Windows.Window window)
        {
            if (window == null)
            {
                return null;
            }

            return (HwndSource)(PresentationSource.FromVisual(window) as global::System.Windows.Interop.HwndSource);
        }

        public static implicit operator global::System.Windows.Interop.HwndSource(HwndSource hwndSource)
        {
            // Returns the wrapped framework instance itself, not a copy.
            return hwndSource._hwndSource;
        }

        private IntPtr Hook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The handler list is read once into a local, so a RemoveHook on another thread
            // between the null check and the call cannot empty the list in between.
            var hook = Hooks;

            if (hook != null)
            {
                // With several handlers, handled passes through each of them by reference and the
                // return value is the last handler's.
                return hook(hwnd, (Message)msg, wParam, lParam, ref handled);
            }

            // With no handlers left, the message is reported as unhandled with a zero result.
            return IntPtr.Zero;
        }

        private event HwndSourceHook Hooks;

        private readonly global::System.Windows.Interop.HwndSource _hwndSource;
        /// <summary>
        /// The framework HwndSource implements IKeyboardInputSink, so the wrapped source is
        /// returned through an implicit reference conversion.
        /// </summary>
        private IKeyboardInputSink GetKeyboardInputSink()
        {
            return _hwndSource;
        }
    }
}
