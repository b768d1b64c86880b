/*
 * Picks a DWM implementation based on the running Windows version. Vista or later gets a DwmApi
 * and anything older gets null, so callers must check for null. The parameterless constructor
 * reads the real version; the other constructor accepts any version source.
 */
using Norlebex.General.Core;
using Norlebex.General.Core.Versioning;

namespace Norlebex.General.Presentation.Windows.DesktopWindowManager
{
    /// <summary>
    /// Provides a DWM API implementation suited for the currently running OS.
    /// </summary>
    public class DwmApiProvider : IDwmApiProvider
    {
        private readonly IWindowsVersionApi _windowsVersionApi;

        public DwmApiProvider() : this(new WindowsVersionApi())
        {
        }

        public DwmApiProvider(IWindowsVersionApi windowsVersionApi)
        {
            _windowsVersionApi = windowsVersionApi;
        }

        public IDwmApi GetApi()
        {
            if (_windowsVersionApi.CurrentVersion >= WindowsVersions.WindowsVista)
                return new DwmApi();

            return null;
        }
    }
}
