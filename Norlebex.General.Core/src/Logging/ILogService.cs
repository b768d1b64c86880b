#region Using Directives

using System;

#endregion

namespace Norlebex.General.Core.Logging
{
    /// <summary>
    /// An interface for abstracting traditional logging APIs such as log4net and NLog.
    /// </summary>
    public interface ILogService
    {
        #region Properties

        /// <summary>
        /// Gets the logging category. 
        /// </summary>
        /// <seealso cref="ILogger.Category"/>
        /// <value>The category value.</value>
        string Category { get; }

        /// <summary>
        /// Gets a value indicating whether debug messages are logged.
        /// </summary>
        /// <seealso cref="ILogger.IsDebug"/>
        /// <value><b>true</b> if debug level enabled; otherwise, <b>false</b>.</value>
        bool IsDebug { get; }
        /// <summary>
        /// Gets a value indicating whether info messages are logged.
        /// </summary>
        /// <seealso cref="ILogger.IsInfo"/>
        /// <value><b>true</b> if info level enabled; otherwise, <b>false</b>.</value>
        bool IsInfo { get; }

        /// <summary>
        /// Gets a value indicating whether warning messages are logged.
        /// </summary>
        /// <seealso cref="ILogger.IsWarning"/>
        /// <value><b>true</b> if warning level enabled; otherwise, <b>false</b>.</value>
        bool IsWarning { get; }

        /// <summary>
        /// Gets a value indicating whether error messages are logged.
        /// </summary>
        /// <seealso cref="ILogger.IsError"/>
        /// <value><b>true</b> if error level enabled; otherwise, <b>false</b>.</value>
        bool IsError { get; }

        /// <summary>
        /// Gets a value indicating whether fatal error messages are logged.
        /// </summary>
        /// <seealso cref="ILogger.IsFatal"/>
        /// <value><b>true</b> if fatal level enabled; otherwise, <b>false</b>.</value>
        bool IsFatal { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <seealso cref="ILogger.Debug(object)"/>
        void Debug(object message);

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <seealso cref="ILogger.Info(object)"/>
        void Info(object message);

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <seealso cref="ILogger.Warn(object)"/>
        void Warn(object message);

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <seealso cref="ILogger.Error(object)"/>
        void Error(object message);

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <seealso cref="ILogger.Fatal(object)"/>
        void Fatal(object message);

        /// <summary>
        /// Logs the specified message at the debug level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="t">The exception.</param>
        /// <seealso cref="ILogger.Debug(object, Exception)"/>
        void Debug(object message, Exception t);

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="t">The exception.</param>
        /// <seealso cref="ILogger.Info(object, Exception)"/>
        void Info(object message, Exception t);

        /// <summary>
        /// Logs the specified message at the warn level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="t">The exception.</param>
        /// <seealso cref="ILogger.Warn(object, Exception)"/>
        void Warn(object message, Exception t);

        /// <summary>
        /// Logs the specified message at the error level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="t">The exception.</param>
        /// <seealso cref="ILogger.Error(object, Exception)"/>
        void Error(object message, Exception t);

        /// <summary>
        /// Logs the specified message at the fatal level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="t">The exception.</param>
        /// <seealso cref="ILogger.Fatal(object, Exception)"/>
        void Fatal(object message, Exception t);

        /// <summary>
        /// Logs the specified message (object).
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        /// <seealso cref="ILogger.DebugFormat"/>
        void DebugFormat(string format, params object[] args);

        /// <summary>
        /// Logs the specified message (object).
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        /// <seealso cref="ILogger.Info(object)"/>
        void InfoFormat(string format, params object[] args);

        /// <summary>
        /// Logs the specified message (object) at at the warn level.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        /// <seealso cref="ILogger.Warn(object)"/>
        void WarnFormat(string format, params object[] args);

        /// <summary>
        /// Logs the specified message (object) at the error level.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        /// <seealso cref="ILogger.Error(object)"/>
        void ErrorFormat(string format, params object[] args);

        /// <summary>
        /// Logs the specified message (object) at the fatal level.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        /// <seealso cref="ILogger.Fatal(object)"/>
        void FatalFormat(string format, params object[] args);

        #endregion

    }
}
