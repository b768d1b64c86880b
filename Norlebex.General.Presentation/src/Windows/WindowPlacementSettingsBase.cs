/*
 * Saves and restores a window's native placement as a base-64 string held in the derived class's
 * WindowPlacement property. RestoreWindowPlacement gates both directions. Saving reads the
 * placement, marshals it to bytes and encodes it. Loading decodes the string, checks the byte
 * count, clears the flags, turns a minimized state into normal and applies the result. Both need
 * the window's handle to exist already.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Norlebex.General.Core;
using NativeMethods = Norlebex.General.Presentation.Win32.NativeMethods;
using static Norlebex.General.Presentation.Win32.SafeNativeMethods;
using static Norlebex.General.Presentation.Win32.UnsafeNativeMethods;

namespace Norlebex.General.Presentation.Windows
{
    public abstract class WindowPlacementSettingsBase : IWindowPlacementSettings
    {
        public interface IErrorLogger
        {
            void Error(string message, Exception e);
        }

        readonly IErrorLogger _errorLogger;

        const int SwShownormal = 1;
        const int SwShowminimized = 2;

        protected WindowPlacementSettingsBase (IErrorLogger errorLogger)
        {
            // A logger is required, and it receives base-64 decoding failures from
            // TrySetPlacement.
            _errorLogger = Guard.ArgumentNotNull (errorLogger, "errorLogger");
        }

        protected abstract string WindowPlacement { get; set; }

        protected abstract bool RestoreWindowPlacement { get; set; }

        // Reads the placement of the given window
        // and stores it in the settings
        public void SaveWindowPlacement(Window window)
        {
            if (IsSaveRestoreEnabled)
            {
                var placement = GetPlacement(window);
                if (placement != null)
                {
                    WindowPlacement = placement;
                }
            }
        }

        /// <summary>
        /// Returns true only when saving is enabled, a stored string exists and it decodes to
        /// exactly one structure; false means the window keeps its current placement.
        /// </summary>
        public bool TryLoadWindowPlacement (Window window)
        {
            if (IsSaveRestoreEnabled)
            {
                var placementString = WindowPlacement;
                if (placementString != null)
                {
                    return TrySetPlacement (window, placementString);
                }
            }
            return false;
        }

        bool IsSaveRestoreEnabled
        {
            get { return RestoreWindowPlacement; }
        }

        bool TrySetPlacement (Window window, string placementString)
        {
            if (string.IsNullOrEmpty (placementString))
            {
                return false;
            }

            try
            {
                var bytes = Convert.FromBase64String(placementString);
                var placement = new NativeMethods.WINDOWPLACEMENT();
                var size = Marshal.SizeOf(typeof(NativeMethods.WINDOWPLACEMENT));
                // The decoded bytes must match the marshaled structure size exactly, otherwise the
                // string is rejected without logging.
                if (bytes.Length == size)
                {
                    ByteArrayToStructure(bytes, ref placement);
                    // The length is reset for the API and the flags are cleared, and a saved
                    // minimized state is restored as normal so the window does not reopen
                    // minimized.
                    placement.length = size;
                    placement.flags = 0;
                    placement.showCmd = (placement.showCmd == SwShowminimized
                        ? SwShownormal
                        : placement.showCmd);
                }
                else
                {
                    return false;
                }
                var hwnd = new WindowInteropHelper(window).Handle;
                SetWindowPlacement(hwnd, placement);
                return true;
            }
            catch (FormatException exception)
            {
                // Only a malformed base-64 string is caught and logged here; other failures
                // propagate to the caller.
                _errorLogger.Error ("WindowPlacementSettings.TrySetPlacement failed", exception);
                return false;
            }
        }

        // Uses WINAPI methods to get the WINDOWPLACEMENT of a given window.
        // The WINDOWPLACEMENT structure is then serialized into a base-64 string.
        static string GetPlacement(Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            NativeMethods.WINDOWPLACEMENT placement;
            GetWindowPlacement(hwnd, out placement);
            return Convert.ToBase64String(StructureToByteArray(placement));
        }

        static byte[] StructureToByteArray(NativeMethods.WINDOWPLACEMENT obj)
        {
            // The structure is copied through an unmanaged buffer, so the bytes follow its native
            // layout.
            var length = Marshal.SizeOf(obj);
            var managedBuffer = new byte[length];
            var nativeBuffer = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(obj, nativeBuffer, true);
            Marshal.Copy(nativeBuffer, managedBuffer, 0, length);
            Marshal.FreeHGlobal(nativeBuffer);
            return managedBuffer;
        }

        static void ByteArrayToStructure(byte[] bytearray, ref NativeMethods.WINDOWPLACEMENT obj)
        {
            var length = Marshal.SizeOf(obj);
            var nativeBuffer = Marshal.AllocHGlobal(length);
            // Copies exactly the structure size, so the array must hold at least that many bytes,
            // which TrySetPlacement checks.
            Marshal.Copy(bytearray, 0, nativeBuffer, length);
            obj = (NativeMethods.WINDOWPLACEMENT)Marshal.PtrToStructure(nativeBuffer, obj.GetType());
            Marshal.FreeHGlobal(nativeBuffer);
        }
    };
}
