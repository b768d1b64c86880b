/*
 * Log service that takes its writer by name and filters messages by that writer's severity. The
 * container creates it through the named-initialization mapping set up in Bootstrapper, which
 * makes Initialize(name) the required first call: it looks up the writer once. Every property and
 * log method reads that writer. All logging overloads meet in LogMessage, which checks the
 * writer's severity and only then builds and writes a timestamped LogEventArgs.
 */
using System;
using Norlebex.General.Core;
using Norlebex.General.Core.Logging;
using Norlebex.General.IoC.NamedInitialization;
using Norlebex.General.Logging;
using Norlebex.General.Logging.Infrastructure;
using Norlebex.General.Logging.LogWriters;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Logging
{
    public class NamedLogService : ILogService, INamedInitialization
    {
        private readonly ILogFacilitiesManager _logManager;
        /// <summary>
        /// Stays null until Initialize. Any member used before that fails on a null reference.
        /// </summary>
        private INamedLogWriter _logWriter;
        private bool _initialized;

        public NamedLogService(ILogFacilitiesManager logFacilitiesManager)
        {
            _logManager = Guard.ArgumentNotNull(logFacilitiesManager, "logFacilitiesManager");
        }

        public void Initialize(string name)
        {
            // A second call is rejected, so the writer can only be set once for each instance.
            if (_initialized == true)
            {
                throw new InvalidOperationException("Service already initialized");
            }

            // The name comes from the named-initialization mapping. Whatever the manager returns
            // is used as is.
            _logWriter = _logManager.ResolveNamedLogWriter(name);
            _initialized = true;
        }

        public LogSeverity Severity
        {
            // Severity and the Is* flags always reflect the writer's current setting; nothing is
            // cached here.
            get { return _logWriter.Severity; }
        }

        public bool IsDebug
        {
            get { return _logWriter.Severity.IncludesDebug(); }
        }

        public bool IsInfo
        {
            get { return _logWriter.Severity.IncludesInfo(); }
        }

        public bool IsWarning
        {
            get { return _logWriter.Severity.IncludesWarning(); }
        }

        public bool IsError
        {
            get { return _logWriter.Severity.IncludesError(); }
        }

        public bool IsFatal
        {
            get { return _logWriter.Severity.IncludesFatal(); }
        }

        public ILogWriter LogWriter
        {
            get { return _logWriter; }
        }

        public string Category
        {
            get { return _logWriter.Category; }
        }

        public void Debug(object message)
        {
            // The message is turned into text before the severity check, so a null message throws
            // even when Debug output is off.
            LogMessage(LogSeverity.Debug, message.ToString());
        }

        public void Info(object message)
        {
            LogMessage(LogSeverity.Info, message.ToString());
        }

        public void Warn(object message)
        {
            LogMessage(LogSeverity.Warning, message.ToString());
        }

        public void Error(object message)
        {
            LogMessage(LogSeverity.Error, message.ToString());
        }

        public void Fatal(object message)
        {
            LogMessage(LogSeverity.Fatal, message.ToString());
        }

        public void Debug(object message, Exception exception)
        {
            LogMessage(LogSeverity.Debug, message.ToString(), exception: exception);
        }

        public void Info(object message, Exception exception)
        {
            LogMessage(LogSeverity.Info, message.ToString(), exception: exception);
        }

        public void Warn(object message, Exception exception)
        {
            LogMessage(LogSeverity.Warning, message.ToString(), exception: exception);
        }

        public void Error(object message, Exception exception)
        {
            LogMessage(LogSeverity.Error, message.ToString(), exception: exception);
        }

        public void Fatal(object message, Exception exception)
        {
            LogMessage(LogSeverity.Fatal, message.ToString(), exception: exception);
        }

        public void DebugFormat(string format, params object[] args)
        {
            // The format string goes out as the message, with the arguments passed separately in
            // the event, and is not formatted here.
            LogMessage(LogSeverity.Debug, format, args);
        }

        public void InfoFormat(string format, params object[] args)
        {
            LogMessage(LogSeverity.Info, format, args);
        }

        public void WarnFormat(string format, params object[] args)
        {
            LogMessage(LogSeverity.Warning, format, args);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            LogMessage(LogSeverity.Error, format, args);
        }

        public void FatalFormat(string format, params object[] args)
        {
            LogMessage(LogSeverity.Fatal, format, args);
        }

        private void LogMessage(LogSeverity severity, string message, object[] formatArgs = null, Exception exception = null)
        {
            // Messages below the writer's severity are dropped before any event object is created.
            if (_logWriter.Severity.IsIncluded(severity))
            {
                // The timestamp is local time, taken at the moment of the call. Category is read
                // from the writer.
                _logWriter.WriteLog(new LogEventArgs(Category, severity, message, formatArgs, exception, DateTime.Now));
            }
        }
    }
}
