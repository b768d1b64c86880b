/*
 * Mode argument that IRegistry.OpenLocalMachineSubKey takes when opening a local-machine registry
 * key.
 */
namespace Norlebex.General.Core.Registry
{
    public enum RegistryCompatibility
    {
        Win32Only,
        Win32And64
    }
}
