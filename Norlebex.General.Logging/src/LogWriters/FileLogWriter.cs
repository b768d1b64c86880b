using System;
using System.IO;
using Norlebex.General.Logging.IO;

namespace Norlebex.General.Logging.LogWriters
{
    /// <summary>
    /// Formats <see cref="LogEventArgs"/> and writes the log entry representation into a file
    /// </summary>
    public class FileLogWriter : ILogWriter, IDisposable
    {
        #region Fields

        private readonly ILogEventArgsFormatter _logEventArgsFormatter;
        private readonly int _maxBackupFileCount;
        private readonly bool _canSplitData;
        private readonly long _maxFileLength;
        private readonly object _lock = new object();
        private bool _disposed;
        private StreamWriter _streamWriter;

        #endregion

        #region Constructors

        /// <summary>
        /// Defines a new instance of the <see cref="FileLogWriter" /> with a filename where the log entries shall be stored, maximum file size and maximum number of backkup files.
        /// </summary>
        /// <param name="logEventArgsFormatter">Callback function to create a <see cref="ILogEventArgsFormatter">log event args formatter</see></param>
        /// <param name="fileName">Name of the file that shall be used as logging target; a relative path will be resolved with the runtime executable</param>
        /// <param name="maxFileLength">Maxmium size of the main log file in bytes</param>
        /// <param name="maxBackupFileCount">Maxmium number of files to be created</param>
        /// <param name="canSplitData"> If true, a log entry might be split over multiple files</param>
        public FileLogWriter(Func<ILogEventArgsFormatter> logEventArgsFormatter, string fileName, long maxFileLength = Int64.MaxValue, int maxBackupFileCount = 0, bool canSplitData = false)
        {
            // Limits are checked before the formatter factory runs, so an invalid limit throws
            // without creating a formatter.
            if (maxFileLength <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxFileLength), "Length must be greater then 0");
            }

            if (maxBackupFileCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxBackupFileCount), "File count must be greater or equal to 0");
            }

            // The factory is invoked once; the same formatter serves every entry for this writer's
            // lifetime.
            _logEventArgsFormatter = logEventArgsFormatter
                .ArgumentNotNull(nameof(logEventArgsFormatter))
                .Invoke();

            _maxFileLength = maxFileLength;
            _maxBackupFileCount = maxBackupFileCount;
            _canSplitData = canSplitData;
            FileName = fileName.ArgumentNotNullOrEmpty(nameof(fileName));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the actual file where the log entries are written to.
        /// </summary>
        public string FileName { get; }

        #endregion

        #region Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="FileLogWriter" /> class.
        /// </summary>
        ~FileLogWriter()
        {
            Dispose(false);
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Disposes unmananged resources used by <see cref="FileLogWriter"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Formats the specifed <see cref="LogEventArgs" /> and writes it into the file specified during construction
        /// </summary>
        /// <param name="logEntry">The log entry that shall be written</param>
        public void WriteLog(LogEventArgs logEntry)
        {
            // The lock serializes entries from concurrent callers so they do not interleave, and
            // ensures the file writer is created only once.
            lock (_lock)
            {
                var streamWriter = GetOrCreateStreamWriter();
                // A delimiter line precedes every entry, including the first. The entry itself is
                // written without a trailing newline.
                streamWriter.WriteLine(_logEventArgsFormatter.LoggingEntryDelimiter);
                streamWriter.Write(_logEventArgsFormatter.ToLogString(logEntry));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"><c>True</c>, if managed ressources shall be disposed as well; otherwise <c>false</c></param>
        private void Dispose(bool disposing)
        {
            // The end tag is written only if a file writer was ever created, so a writer that
            // logged nothing adds no tags. The lock keeps a WriteLog on another thread out while
            // the stream closes.
            lock (_lock)
            {
                if (disposing && !_disposed)
                {
                    if (_streamWriter != null)
                    {
                        // Ends the line of the last entry, which was written without a newline, so the
                        // end tag starts on its own line.
                        _streamWriter.WriteLine();
                        _streamWriter.WriteLine(_logEventArgsFormatter.LoggingEpisodeEndTag);
                        _streamWriter.Dispose();
                    }

                    _disposed = true;
                }
            }
        }

        private StreamWriter CreateFileWriter()
        {
            // The size limit, backup count and split setting from construction are passed
            // unchanged to the rolling writer.
            return RollingFileStreamWriter.CreateRollingFileStreamWriter(FileName, _maxFileLength, _maxBackupFileCount, _canSplitData);
        }

        /// <summary>
        /// Returns the a stream writer pointing to the target logging file
        /// </summary>
        private StreamWriter GetOrCreateStreamWriter()
        {
            // The file is not opened until the first entry is logged. Its begin tag is therefore
            // written once, at that first entry.
            if (_streamWriter == null)
            {
                try
                {
                    _streamWriter = CreateFileWriter();
                }
                catch (DirectoryNotFoundException)
                {
                    // The directory is created only after a first open fails for a missing
                    // directory. The open is retried once, and a second failure propagates to the
                    // caller.
                    Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                    _streamWriter = CreateFileWriter();
                }

                _streamWriter.Write(_logEventArgsFormatter.LoggingEpisodeBeginTag);
            }

            return _streamWriter;
        }

        #endregion
    }
}
