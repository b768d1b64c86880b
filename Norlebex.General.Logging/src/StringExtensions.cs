/*
 * Formats a string with the invariant culture. A null argument array returns the format string
 * unchanged.
 */
using System.Globalization;

namespace Norlebex.General.Logging
{
    internal static class StringExtensions
    {
        public static string Invariant(this string str, params object[] args)
        {
            if (args == null)
            {
                return str;
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, str, args);
            }
        }
    }
}
