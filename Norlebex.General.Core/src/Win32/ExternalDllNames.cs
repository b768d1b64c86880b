namespace Norlebex.General.Core.Win32
{
    /// <summary>
    /// Some Native Windows DLLs
    /// </summary>
    /// <remarks>
    /// Domain = General/Win32
    /// </remarks>
    public static class ExternalDllNames
    {
        /// <summary>
        /// kernel32.dll
        /// </summary>
        public const string Kernel32 = "kernel32.dll";

        /// <summary>
        /// advapi32.dll
        /// </summary>
        public const string Advapi32 = "advapi32.dll";
    }
}
