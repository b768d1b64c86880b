/*
 * Argument checks that throw when a value is null, or for strings also empty, and otherwise return
 * the same value, so callers can check and assign in one expression.
 */
using System;

namespace Norlebex.General.Logging
{
    internal static class Guard
    {
        [System.Diagnostics.DebuggerStepThrough]
        public static string ArgumentNotNullOrEmpty(this string argumentValue, string argumentName)
        {
            ArgumentNotNull(argumentValue, argumentName);

            // Null was already rejected by the call above, so only the empty string can reach this
            // throw.
            if (string.IsNullOrEmpty(argumentValue))
            {
                throw new ArgumentException("The provided String argument {0} must not be Null or Empty.".Invariant(argumentName), argumentName);
            }
            return argumentValue;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static T ArgumentNotNull<T>(this T argumentValue, string argumentName)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }
            return argumentValue;
        }
    }
}
