/*
 * Process access rights; only the full set is declared.
 */
using System;

namespace Norlebex.General.Presentation.Win32
{
    [Flags]
    public enum ProcessAccessFlags : uint
    {
        All = 0x001F0FFF
    }
}
