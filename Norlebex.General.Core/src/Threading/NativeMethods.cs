using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Norlebex.General.Core.Win32;

namespace Norlebex.General.Core.Threading
{
    /// <summary>
    /// Native Windows Methods. Wrapper about System, Kernel32 and Advapi32 library methods
    /// </summary>
    /// <remarks>
    /// Domain = General/Threading
    /// </remarks>
    internal static class NativeMethods
    {
        #region Native Handles and Attributes

        /// <summary>
        /// Security attributes
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "nLength", Justification = "Implementation as per MSDN")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "bInherit", Justification = "Implementation as per MSDN")]
        [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "OS object do not need comparison")]
        public struct SECURITY_ATTRIBUTES
        {
            // ReSharper disable FieldCanBeMadeReadOnly.Local
            public Int32 nLength;
            /// <summary>
            /// Field order and types must stay exactly as declared, because the sequential layout
            /// is what native code reads; reordering or resizing any field shifts every later
            /// offset.
            /// </summary>
            public IntPtr lpSecurityDescriptor;
            /// <summary>
            /// Int32 rather than bool, so the field keeps the four-byte width of the native boolean
            /// it stands for.
            /// </summary>
            public Int32 bInheritHandle;
            // ReSharper restore FieldCanBeMadeReadOnly.Local
        }

        /// <summary>
        /// Security descriptor
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "OS object do not need comparison")]
        public struct SECURITY_DESCRIPTOR
        {
            // ReSharper disable FieldCanBeMadeReadOnly.Local
            public Byte revision;
            /// <summary>
            /// Byte, Byte and Int16 pack into four bytes ahead of the pointers, so the pointer
            /// fields begin after any padding the runtime adds for alignment on 32-bit and 64-bit
            /// processes alike.
            /// </summary>
            public Byte size;
            /// <summary>
            /// Control flags stay a raw Int16 and are not decoded here.
            /// </summary>
            public Int16 control;
            /// <summary>
            /// Owner, group, SACL and DACL are IntPtr, so the struct holds only addresses and owns
            /// none of the memory they point to.
            /// </summary>
            public IntPtr owner;
            /// <summary>
            /// Kept in the declared order together with owner, sacl and dacl.
            /// </summary>
            public IntPtr group;
            /// <summary>
            /// Kept in the declared order together with owner, group and dacl.
            /// </summary>
            public IntPtr sacl;
            /// <summary>
            /// Last field; any field added after it changes the struct size that native code
            /// expects.
            /// </summary>
            public IntPtr dacl;
            // ReSharper restore FieldCanBeMadeReadOnly.Local
        }

        #endregion
        #region Kernel32

        /// <summary>
        /// Access rights to synchronize objects
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification = "Definition as per MSDN")]
        [Flags]
        public enum SyncObjectAccess : uint
        {
            /// <summary>
            /// Required to delete the object.
            /// </summary>
            DELETE = 0x00010000,

            /// <summary>
            /// Controls reading the information in the object&apos;s security descriptor,
            /// not including the information in the SACL. To read or write the SACL,
            /// you must request the ACCESS_SYSTEM_SECURITY access right.
            /// </summary>
            READ_CONTROL = 0x00020000,

            /// <summary>
            /// Controls modifying the DACL in the objects security descriptor.
            /// </summary>
            WRITE_DAC = 0x00040000,

            /// <summary>
            /// Controls change the owner in the objects security descriptor.
            /// </summary>
            WRITE_OWNER = 0x00080000,

            /// <summary>
            /// Required to use the object for synchronization. This enables a
            /// thread to wait until the object is in the signaled state.
            /// </summary>
            SYNCHRONIZE = 0x00100000,

            /// <summary>
            /// All possible access rights for an event object
            /// </summary>
            EVENT_ALL_ACCESS = 0x001F0003,

            /// <summary>
            /// Required to use the openEvent function.
            /// </summary>
            EVENT_MODIFY_STATE = 0x0002,

            /// <summary>
            /// All possible access rights for a Mutex object.
            /// </summary>
            MUTEX_ALL_ACCESS = 0x001F0001,

            /// <summary>
            /// Required to use the OpenMutex function. 
            /// </summary>
            MUTEX_MODIFY_STATE = 0x0001,

            /// <summary>
            /// All possible access rights for a semaphore object.
            /// </summary>
            SEMAPHORE_ALL_ACCESS = 0x001F0003,

            /// <summary>
            /// Required to use the OpenSemaphore function, and the <see cref="O:System.Windows.Vista.NativeMethods.ReleaseSemaphore"/> function.
            /// </summary>
            SEMAPHORE_MODIFY_STATE = 0x0002,

            /// <summary>
            /// All possible access rights for a waitable timer object.
            /// </summary>
            TIMER_ALL_ACCESS = 0x001F0003,

            /// <summary>
            /// Required to use the SetWaitableTimer function to activate the timer.
            /// </summary>
            TIMER_MODIFY_STATE = 0x0002,

            /// <summary>
            /// Required to use the OpenWaitableTimer function.
            /// </summary>
            TIMER_QUERY_STATE = 0x0001
        }

        #endregion
    }
}
