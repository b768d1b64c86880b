/*
 * Severity threshold checks: each Includes method asks whether a configured severity lets the
 * named level through.
 */
namespace Norlebex.General.Logging
{
    public static class LogSeverityExtensions
    {
        public static bool IncludesDebug(this LogSeverity logSeverity)
        {
            return logSeverity.IsIncluded(LogSeverity.Debug);
        }

        public static bool IncludesInfo(this LogSeverity logSeverity)
        {
            return logSeverity.IsIncluded(LogSeverity.Info);
        }

        public static bool IncludesWarning(this LogSeverity logSeverity)
        {
            return logSeverity.IsIncluded(LogSeverity.Warning);
        }

        public static bool IncludesError(this LogSeverity logSeverity)
        {
            return logSeverity.IsIncluded(LogSeverity.Error);
        }

        public static bool IncludesFatal(this LogSeverity logSeverity)
        {
            return logSeverity.IsIncluded(LogSeverity.Fatal);
        }

        /// <summary>
        /// A level is included when its enum value is at least the configured one. For example, if
        /// Error is declared with a larger value than Warning, a configured Warning includes Error.
        /// SeverityBasedLogWriterWrapper filters by the same comparison.
        /// </summary>
        public static bool IsIncluded(this LogSeverity configuredSeverity, LogSeverity severity)
        {
            return severity >= configuredSeverity;
        }
    }
}
