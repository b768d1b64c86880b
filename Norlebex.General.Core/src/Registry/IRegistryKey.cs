namespace Norlebex.General.Core.Registry
{
    /// <summary>
    /// Read-only handle on an opened registry key. Only string values are exposed, so callers
    /// needing other value kinds cannot get them through this contract.
    /// </summary>
    public interface IRegistryKey
    {
        /// <summary>
        /// Gets all the value names of this key
        /// </summary>
        /// <returns>All the value names as a string array</returns>
        string[] GetValueNames();

        /// <summary>
        /// Gets the value behind the provided value name
        /// </summary>
        /// <param name="valueName">The value name of the key</param>
        /// <returns>The string stored inside the value</returns>
        string GetStringValue(string valueName);
    }
}
