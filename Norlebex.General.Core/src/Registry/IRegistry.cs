namespace Norlebex.General.Core.Registry
{
    /// <summary>
    /// Contract for reading the local machine registry. Implementations choose between the 32-bit
    /// view and both views through RegistryCompatibility; the single-argument overload applies the
    /// Win32 compatibility behaviour even on 64-bit systems.
    /// </summary>
    public interface IRegistry
    {
        /// <summary>
        /// Opens a registry key on the local registry, based on system compatibility (with Win32 even on 64 bits systems)
        /// </summary>
        /// <param name="name">The path to the registry key</param>
        /// <returns>A handle on the registry key</returns>
        IRegistryKey OpenLocalMachineSubKey(string name);

        /// <summary>
        /// Opens a registry key on the local registry in compatibility mode
        /// </summary>
        /// <param name="name">The path to the registry key</param>
        /// <param name="compatibilityMode">The RegistryCompatibility mode</param>
        /// <returns>A handle on the registry key</returns>
        IRegistryKey OpenLocalMachineSubKey(string name, RegistryCompatibility compatibilityMode);
    }
}
