using Norlebex.General.Presentation.Interop;
using Norlebex.General.Presentation.Windows.DpiScaling;

namespace Norlebex.TelviTro.Platform.Library.Presentation.DpiScaling
{
    /// <summary>
    /// Makes windows follow the DPI of the monitor they are on.
    /// </summary>
    public interface IPerMonitorWindowScalerFactory
    {
        /// <summary>
        /// The DPI functions a window's hook uses.
        /// </summary>
        IDpiApiProvider Create();

        /// <summary>
        /// A hook on the window's messages that scales the window when its DPI changes; it starts with Initialize.
        /// </summary>
        IDpiChangedWindowsMessageHook CreateDpiChangedWindowsMessageHook(IHwndSource hwndSource, IDpiApiProvider dpiApiProvider);

        void Dispose(IDpiChangedWindowsMessageHook hook);
    }
}
