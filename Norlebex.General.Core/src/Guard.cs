using System;

namespace Norlebex.General.Core
{
    /// <summary>
    /// Argument and state checks.
    /// </summary>
    public static class Guard
    {
        [System.Diagnostics.DebuggerStepThrough]
        public static T ArgumentNotNull<T>(T argumentValue, string argumentName)
        {
            // With no class constraint, a value type is never null, so this never throws for one.
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }
            // Returns the value so a check and an assignment fit in one line.
            return argumentValue;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public static string ArgumentNotNullOrEmpty(string argumentValue, string argumentName)
        {
            ArgumentNotNull(argumentValue, argumentName);

            // Null gives ArgumentNullException and empty gives ArgumentException. Whitespace
            // passes.
            if (argumentValue.Length == 0)
            {
                throw new ArgumentException(Format.Invariant("The provided String argument {0} must not be Null or Empty.", argumentName), argumentName);
            }
            return argumentValue;
        }
    }
}
