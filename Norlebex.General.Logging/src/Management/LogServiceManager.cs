/*
 * Maps a log service category to a writer and an effective severity. The category name is adjusted
 * first. The first assignment whose pattern matches, in registration order, decides the writer and
 * severity. If none matches, the default writer is used, or a discarding writer if no default is
 * registered. The severity is the assignment's own or DefaultServiceSeverity, capped by
 * MinimalSeverity.
 */
using System.Collections.Generic;

using Norlebex.General.Logging.Infrastructure;
using Norlebex.General.Logging.LogWriters;
using Norlebex.General.Logging.Management.Internal;

namespace Norlebex.General.Logging.Management
{
    public class LogServiceManager : ILogServiceManager
    {
        readonly ILogWriterContainer _container;
        private readonly IGlobalLogConfiguration _logConfiguration;
        private readonly List<Assignment> _assignments = new List<Assignment>();
        private readonly ICategoryNameAdjuster _categoryNameAdjuster;
        private string _defaultLogWriterName;

        public LogServiceManager(
            ILogWriterContainer container, 
            IGlobalLogConfiguration logConfiguration,
            ICategoryNameAdjuster categoryNameAdjuster)
        {
            _container = Guard.ArgumentNotNull(container, nameof(container));
            _logConfiguration = Guard.ArgumentNotNull(logConfiguration, nameof(logConfiguration));
            _categoryNameAdjuster = Guard.ArgumentNotNull(categoryNameAdjuster, nameof(categoryNameAdjuster));
        }

        public ILogWriter ResolveLogWriter(string logServiceCategory, out LogSeverity severity, out string adjustedLogServiceCategory)
        {
            adjustedLogServiceCategory = _categoryNameAdjuster.AdjustCategoryName(logServiceCategory);
            // A null or empty adjusted name skips all assignments and falls through to the default
            // writer.
            if (!string.IsNullOrEmpty(adjustedLogServiceCategory))
            {
                foreach (var assignment in _assignments)
                {
                    if (assignment.CategoryMatchesPattern(adjustedLogServiceCategory))
                    {
                        // An assignment without a severity falls back to DefaultServiceSeverity.
                        // EnsureMinimum then keeps the smaller enum value, e.g. 4 against a
                        // MinimalSeverity of 2 gives 2.
                        severity = EnsureMinimum(assignment.ServiceSeverity ?? _logConfiguration.DefaultServiceSeverity, _logConfiguration.MinimalSeverity);
                        return _container.Resolve(assignment.LogWriterName);
                    }
                }
            }

            severity = EnsureMinimum(_logConfiguration.DefaultServiceSeverity, _logConfiguration.MinimalSeverity);
            return ResolveDefaultLogWriter();
        }

        public void RegisterDefaultAssignment(string defaultLogWriterName)
        {
            // A later call replaces the earlier default name.
            _defaultLogWriterName = Guard.ArgumentNotNullOrEmpty(defaultLogWriterName, nameof(defaultLogWriterName));
        }

        public void RegisterAssignment(string logServiceCategoryPattern, string logWriterName, LogSeverity? serviceSeverity)
        {
            Guard.ArgumentNotNullOrEmpty(logServiceCategoryPattern, nameof(logServiceCategoryPattern));
            Guard.ArgumentNotNullOrEmpty(logWriterName, nameof(logWriterName));

            // Assignments are only appended. With overlapping or duplicate patterns, the one
            // registered first wins.
            _assignments.Add(new Assignment(logServiceCategoryPattern, logWriterName, serviceSeverity));
        }

        private ILogWriter ResolveDefaultLogWriter()
        {
            // Without a default, a new discarding writer is returned on each call. With one, the
            // container throws if that name was never registered.
            return string.IsNullOrEmpty(_defaultLogWriterName) ? new DummyLogWriter() : _container.Resolve(_defaultLogWriterName);
        }

        private static LogSeverity EnsureMinimum(LogSeverity configuredSeverity, LogSeverity minimalSeverity)
        {
            // Returns minimalSeverity whenever configuredSeverity is larger, otherwise
            // configuredSeverity.
            return configuredSeverity > minimalSeverity ? minimalSeverity : configuredSeverity;
        }
    }
}
