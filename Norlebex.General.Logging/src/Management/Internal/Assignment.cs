/*
 * Pairs a regular expression for category names with a writer name and an optional severity.
 */
using System;
using System.Text.RegularExpressions;

namespace Norlebex.General.Logging.Management.Internal
{
    public class Assignment
    {
        private readonly Lazy<Regex> _regex;

        public Assignment(string logServiceCategoryPattern, string logWriterName, LogSeverity? serviceSeverity)
        {
            LogServiceCategoryPattern = Guard.ArgumentNotNullOrEmpty(logServiceCategoryPattern, nameof(logServiceCategoryPattern));
            LogWriterName = Guard.ArgumentNotNullOrEmpty(logWriterName, nameof(logWriterName));
            ServiceSeverity = serviceSeverity;

            // The Lazy builds and compiles the regex only on the first match, so an invalid
            // pattern throws then and not in the constructor.
            _regex = new Lazy<Regex>(() => new Regex(logServiceCategoryPattern, RegexOptions.Compiled | RegexOptions.CultureInvariant));
        }

        public string LogWriterName { get; private set; }
        public LogSeverity? ServiceSeverity { get; private set; }
        public string LogServiceCategoryPattern { get; private set; }

        public bool CategoryMatchesPattern(string logServiceCategory)
        {
            // IsMatch is not anchored, so a pattern "Data" matches "My.Data.Repository". Use ^ and
            // $ to match a whole name.
            return _regex.Value.IsMatch(logServiceCategory);
        }
    }
}
