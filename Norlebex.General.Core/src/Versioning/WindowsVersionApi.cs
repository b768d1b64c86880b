namespace Norlebex.General.Core.Versioning
{
    using System;

    /// <summary>
    /// Wrapper for accessing the Windows Api.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The wrapped calls are extracted in an interface in order to offer an option to create a mocked instance in
    /// a unit test for code that needs access to these calls.
    /// </para>
    /// </remarks>
    public sealed class WindowsVersionApi : IWindowsVersionApi
    {
        /// <summary>
        /// Gets the current Windows version.
        /// </summary>
        public Version CurrentVersion
        {
            // Without a compatibility manifest, newer Windows releases may report an older version
            // here, so comparisons against WindowsVersions can come out low.
            get { return Environment.OSVersion.Version; }
        }
    }
}
