/*
 * Collects small Win32 helpers: splitting packed message values into words and bytes, the special
 * z-order handles, an exception that carries an HRESULT, and P/Invoke declarations for sending or
 * posting window messages and opening a process handle. The WindowMessage overloads only cast the
 * enum to uint and forward to the native entry points, so both forms reach the same User32 call.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Norlebex.General.Presentation.Win32
{
    public class BinaryFunctions
    {
        /// <summary>
        /// Truncating the cast keeps bits 0-15, so 0x12345678 gives 0x5678 here and 0x1234 from
        /// HiUShort; the signed variants read the same bits, so a word of 0xFFFF becomes -1.
        /// </summary>
        public static ushort LoUShort(long dwValue)
        {
            return (ushort)dwValue;
        }
        public static short LoShort(long dwValue)
        {
            return (short)dwValue;
        }
        public static ushort HiUShort(long dwValue)
        {
            return (ushort)(dwValue >> 16);
        }
        public static short HiShort(long dwValue)
        {
            return (short)(dwValue >> 16);
        }
        /// <summary>
        /// The byte helpers take bits 0-7 or, in the Hi versions, bits 8-15; higher bits are
        /// dropped, so HiByte(0x1234) is 0x12.
        /// </summary>
        public static byte LoByte(long wValue)
        {
            return (byte)(wValue);
        }
        public static sbyte LoSByte(long wValue)
        {
            return (sbyte)(wValue);
        }
        public static byte HiByte(long wValue)
        {
            return ((byte)(wValue >> 8));
        }
        public static sbyte HiSByte(long wValue)
        {
            return ((sbyte)(wValue >> 8));
        }
    }

    public static class Hwnd
    {
        /// <summary>
        /// These are sentinel handles rather than real windows: the standard Win32 insert-after
        /// values for placing a window in the z-order.
        /// </summary>
        public static IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        public static IntPtr HWND_TOPMOST = new IntPtr(-1);
        public static IntPtr HWND_TOP = new IntPtr(0);
        public static IntPtr HWND_BOTTOM = new IntPtr(1);
    }

    public class HResultException : Exception
    {
        public HResultException(IntPtr result, string message)
            : base(message)
        {
            // The code is stored in Exception.HResult, so callers read it from there.
            HResult = result.ToInt32();
        }
    }

    public static class IntPtrExtensions
    {
        /// <summary>
        /// Declared as extensions on IntPtr so that a handle can call hWnd.SendMessage(...);
        /// SetLastError lets Marshal.GetLastWin32Error report why a call failed.
        /// </summary>
        [DllImport("User32", SetLastError = true)]
        public static extern IntPtr SendMessage(this IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Queues the message and returns at once, whereas SendMessage waits for the window
        /// procedure's result.
        /// </summary>
        [DllImport("User32", SetLastError = true)]
        public static extern bool PostMessage(this IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static IntPtr SendMessage(this IntPtr hWnd, WindowMessage msg, IntPtr wParam, IntPtr lParam)
        {
            return SendMessage(hWnd, (uint)msg, wParam, lParam);
        }

        public static bool PostMessage(this IntPtr hWnd, WindowMessage msg, IntPtr wParam, IntPtr lParam)
        {
            return PostMessage(hWnd, (uint)msg, wParam, lParam);
        }
    }

    public static class Kernel32
    {
        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentProcessId();

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr OpenProcess(
           ProcessAccessFlags processAccess, // access flags
           bool bInheritHandle, // handle inheritance
           uint processId); // process identifier

        public static IntPtr OpenProcess(Process proc, ProcessAccessFlags flags)
        {
            // Never asks for an inheritable handle; the caller owns the returned handle, and
            // IntPtr.Zero signals failure.
            return OpenProcess(flags, false, (uint)proc.Id);
        }
    }
}
