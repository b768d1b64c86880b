/*
 * Carries one DPI change: the window source, the new and previous DPI, the DPI WPF composes at,
 * and the DPI API in use, from which the scaling to apply is derived.
 */
using System;
using Norlebex.General.Presentation.Interop;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    public class DpiChangedEventArgs : EventArgs
    {
        public DpiChangedEventArgs(
                    IHwndSource hwndSource, Dpi2D newDpi, Dpi2D oldDpi, Dpi2D compositionDpi, IDpiApi dpiApi)
        {
            HwndSource = hwndSource;
            NewDpi = newDpi;
            OldDpi = oldDpi;
            CompositionDpi = compositionDpi;
            DpiApi = dpiApi;
        }

        public IHwndSource HwndSource { get; private set; }

        public Dpi2D NewDpi { get; private set; }

        public Dpi2D OldDpi { get; private set; }

        public Dpi2D CompositionDpi { get; private set; }

        public IDpiApi DpiApi { get; private set; }

        /// <summary>
        /// Computed on every read from NewDpi and CompositionDpi through Dpi2D's division operator,
        /// so each access returns a new object.
        /// </summary>
        public FactoredScaling2D Scaling { get { return NewDpi / CompositionDpi; } }
    }
}
