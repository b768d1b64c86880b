/*
 * Contract whose root visual, render mode and background colour can be set, and whose device
 * transforms and per-pixel opacity are read-only.
 */
using System;
using System.Windows.Interop;
using System.Windows.Media;

namespace Norlebex.General.Presentation.Interop
{
    /// <summary>
    /// The rendering target of a window.
    /// </summary>
    public interface IHwndTarget : IDisposable
    {
        Visual RootVisual { get; set; }

        Matrix TransformToDevice { get; }

        Matrix TransformFromDevice { get; }

        RenderMode RenderMode { get; set; }

        Color BackgroundColor { get; set; }

        bool UsesPerPixelOpacity { get; }
    }
}
