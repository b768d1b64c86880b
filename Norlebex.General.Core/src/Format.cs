using System.Globalization;
using System.Linq;

namespace Norlebex.General.Core
{
    /// <summary>
    /// Culture-invariant string formatting.
    /// </summary>
    public static class Format
    {
        public static string Invariant(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// Formats like <see cref="Invariant"/>, showing null arguments as "(null)".
        /// </summary>
        public static string InvariantMaskNulls(string format, params object[] args)
        {
            return Invariant(format, (args ?? new object[] { null }).Select(a => a ?? "(null)").ToArray());
        }
    }
}
