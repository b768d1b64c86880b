/*
 * Reports whether the current process runs under WOW64. It loads kernel32 and looks up
 * IsWow64Process at runtime, then calls that function through a marshalled delegate. A failed
 * load, a missing export or a failing call each yields false. The P/Invoke declarations stay in a
 * private nested class.
 */
namespace Norlebex.General.Core.Win32
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Security;

    [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Since we don't return a stable API, it's okay to wrap these methods with SafeNativeMethodsPrivate")]
    public static class SafeNativeMethods
    {
        // Get IsWow64Process using delegates to ensure forward compatibility.
        public static bool IsWow64Process()
        {
            // A zero handle means kernel32 could not be loaded, and control falls through to the
            // final false.
            IntPtr handle = SafeNativeMethodsPrivate.LoadLibrary("kernel32.dll");

            if (handle != IntPtr.Zero)
            {
                // Resolving the export by name makes a missing entry point come back as
                // IntPtr.Zero rather than throwing when it is called.
                IntPtr address = SafeNativeMethodsPrivate.GetProcAddress(handle, "IsWow64Process");
                if (address != IntPtr.Zero)
                {
                    var didWow64Get = (IsWow64ProcessDelegate)Marshal
                        .GetDelegateForFunctionPointer(address, typeof(IsWow64ProcessDelegate));

                    using (var process = Process.GetCurrentProcess())
                    {
                        // When the native call returns false, it failed and the out value is not
                        // relied on.
                        if (!didWow64Get(process.Handle, out var isWow64))
                        {
                            // ignore any error and return false
                            return false;
                        }

                        return isWow64;
                    }
                }
            }

            return false;
        }

        [SuppressUnmanagedCodeSecurity]
        [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "It's private to make sure this can never change.")]
        private static class SafeNativeMethodsPrivate
        {
            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
            [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "It's private to make sure this can never change.")]
            public static extern IntPtr LoadLibrary(string libraryName);

            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
            [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "It's private to make sure this can never change.")]
            public static extern IntPtr GetProcAddress(IntPtr hwnd, string procedureName);
        }

        /// <summary>
        /// Mirrors the native BOOL IsWow64Process(HANDLE, PBOOL); bool marshals as a four-byte
        /// Win32 BOOL by default.
        /// </summary>
        private delegate bool IsWow64ProcessDelegate([In] IntPtr handle, out bool isWow64Process);
    }
}
