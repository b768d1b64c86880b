/*
 * Guard used in constructors: it throws ArgumentNullException carrying the argument name on null,
 * and otherwise returns the same value so the call can sit inside an assignment.
 */
using System;
using System.Diagnostics;

namespace Norlebex.General.IoC.Validation
{
    internal static class NullGuardExtension
    {
        [DebuggerStepThrough]
        public static T ArgumentNotNull<T>(this T argumentValue, string argumentName) where T : class
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            return argumentValue;
        }
    }
}
