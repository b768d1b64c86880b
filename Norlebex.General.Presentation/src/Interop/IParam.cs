using System;

namespace Norlebex.General.Presentation.Interop
{
    /// <summary>
    /// A message parameter (WPARAM or LPARAM), read as the value or the structure it carries.
    /// </summary>
    public interface IParam
    {
        TValue ToStructure<TValue>() where TValue : struct;

        void ToPointer<TValue>(TValue structure, bool fDeleteOld = false) where TValue : struct;

        bool ToBool();

        short ToLoShort();

        ushort ToLoUShort();

        short ToHiShort();

        ushort ToHiUShort();

        byte ToLoByte();

        sbyte ToLoSByte();

        byte ToHiByte();

        sbyte ToHiSByte();

        IntPtr ToIntPtr();

        TEnum ToEnum<TEnum>() where TEnum : struct;
    }
}
