using System;

namespace Norlebex.General.Core.Versioning
{
    /// <summary>
    /// Abstraction of the Windows version
    /// </summary>
    /// <remarks>
    /// Domain = General/Versioning
    /// </remarks>
    public interface IWindowsVersionApi
    {
        /// <summary>
        /// Gets the result of the current version call
        /// </summary>
        Version CurrentVersion { get; }
    }
}
