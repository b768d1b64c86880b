/*
 * Picks a DPI implementation based on the running Windows version. Windows 8.1 or later gets a
 * DpiApi and older versions get null, which makes DpiChangedWindowsMessageHook.Initialize return
 * false. The parameterless constructor reads the real version; the other constructor accepts any
 * version source.
 */
using Norlebex.General.Core;
using Norlebex.General.Core.Versioning;

namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    /// <summary>
    /// Provides a DPI API implementation suited for the currently running OS.
    /// </summary>
    public sealed class DpiApiProvider : IDpiApiProvider
    {
        private readonly IWindowsVersionApi _windowsVersionApi;

        public DpiApiProvider() : this(new WindowsVersionApi())
        {
        }

        public DpiApiProvider(IWindowsVersionApi windowsVersionApi)
        {
            _windowsVersionApi = windowsVersionApi;
        }

        public IDpiApi GetApi()
        {
            if (_windowsVersionApi.CurrentVersion >= WindowsVersions.Windows8_1)
                return new DpiApi();

            return null;
        }
    }
}
