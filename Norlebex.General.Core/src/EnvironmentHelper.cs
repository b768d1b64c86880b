using Norlebex.General.Core.Versioning;

namespace Norlebex.General.Core
{
    public static class EnvironmentHelper
    {
        /// <summary>
        /// A full Version comparison, so Vista service packs and every later release also count.
        /// </summary>
        public static bool IsVistaOrHigher => new WindowsVersionApi().CurrentVersion >= WindowsVersions.WindowsVista;
    }
}
