/*
 * Gives native calls a typed result: equality and hashing use the wrapped integer, any negative
 * value counts as a failure, and the value converts implicitly to IntPtr.
 */
using System;

namespace Norlebex.General.Presentation.Win32
{
    /// <summary>
    /// A COM result code; negative values are failures.
    /// </summary>
    public struct HResult : IEquatable<HResult>
    {
        public static readonly HResult S_Ok = new HResult(0);

        private readonly int _value;

        public HResult(int value)
        {
            _value = value;
        }

        /// <summary>
        /// For example, -1 fails while 0 and 1 do not; default(HResult) wraps 0 and so equals S_Ok.
        /// </summary>
        public bool IsFailed => _value < 0;

        public bool Equals(HResult other) => _value == other._value;

        public override bool Equals(object obj) => obj is HResult other && Equals(other);

        public override int GetHashCode() => _value;

        public static bool operator ==(HResult left, HResult right) => left.Equals(right);

        public static bool operator !=(HResult left, HResult right) => !left.Equals(right);

        /// <summary>
        /// Widens the code to a pointer-sized value, so a method that returns IntPtr can return an
        /// HResult directly.
        /// </summary>
        public static implicit operator IntPtr(HResult result) => new IntPtr(result._value);
    }
}
