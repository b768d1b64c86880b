/*
 * Wraps a raw window-message parameter and provides typed readings of it. It can marshal a struct
 * from or to the memory the value points at, test the value as a boolean, extract its 16-bit and
 * 8-bit parts through BinaryFunctions, or turn it into an enum. The pointer-size checks read the
 * value as 64-bit or 32-bit to match the process.
 */
using System;
using System.Runtime.InteropServices;
using Norlebex.General.Presentation.Win32;

namespace Norlebex.General.Presentation.Interop
{
    /// <summary>
    /// Wraps a window message parameter.
    /// </summary>
    public sealed class Param : IParam
    {
        private readonly IntPtr _param;

        /// <summary>
        /// Initializes a new instance of the <see cref="Param"/> class.
        /// </summary>
        /// <param name="param">The param.</param>
        public Param(IntPtr param)
        {
            _param = param;
        }

        public TValue ToStructure<TValue>() where TValue : struct
        {
            // The parameter must point at valid memory laid out like TValue, because
            // PtrToStructure reads straight from that address.
            return (TValue)Marshal.PtrToStructure(_param, typeof(TValue));
        }

        public void ToPointer<TValue>(TValue structure, bool deleteOld) where TValue : struct
        {
            // Overwrites the memory at the address. When deleteOld is true, StructureToPtr first
            // frees the substructures held by the old contents.
            Marshal.StructureToPtr(structure, _param, deleteOld);
        }

        public bool ToBool()
        {
            // The value is true only when it is positive as a signed number. Example: 1 gives
            // true, while 0 and -1 (all bits set) give false.
            if (IntPtr.Size == 8)
            {
                return _param.ToInt64() > 0;
            }
            else
            {
                return _param.ToInt32() > 0;
            }
        }

        public static implicit operator Param(IntPtr param)
        {
            return new Param(param);
        }

        public short ToLoShort()
        {
            // The pointer is widened to long before being handed to BinaryFunctions, and the
            // part-extraction methods below do the same.
            return BinaryFunctions.LoShort((long)_param);
        }

        public ushort ToLoUShort()
        {
            return BinaryFunctions.LoUShort((long)_param);
        }

        public short ToHiShort()
        {
            return BinaryFunctions.HiShort((long)_param);
        }
        
        public ushort ToHiUShort()
        {
            return BinaryFunctions.HiUShort((long)_param);
        }
        
        public byte ToLoByte()
        {
            return BinaryFunctions.LoByte((long)_param);
        }

        public sbyte ToLoSByte()
        {
            return BinaryFunctions.LoSByte((long)_param);
        }

        public byte ToHiByte()
        {
            return BinaryFunctions.HiByte((long)_param);
        }

        public sbyte ToHiSByte()
        {
            return BinaryFunctions.HiSByte((long)_param);
        }

        public IntPtr ToIntPtr()
        {
            return _param;
        }

        public TEnum ToEnum<TEnum>() where TEnum : struct
        {
            if (IntPtr.Size == 8)
            {
                // Enum.ToObject accepts numbers that match no named member, and it throws when
                // TEnum is not an enum type.
                return (TEnum)Enum.ToObject(typeof(TEnum), _param.ToInt64());
            }
            else
            {
                return (TEnum)Enum.ToObject(typeof(TEnum), _param.ToInt32());
            }
        }
    }
}
