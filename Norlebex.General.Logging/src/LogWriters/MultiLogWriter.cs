/*
 * Passes each event on to every contained writer, in the order they were added.
 */
using System.Collections.Generic;

namespace Norlebex.General.Logging.LogWriters
{
    public class MultiLogWriter : ILogWriter
    {
        readonly List<ILogWriter> _logWriters;

        public MultiLogWriter()
        {
            _logWriters = new List<ILogWriter>();
        }

        public void WriteLog(LogEventArgs logEntry)
        {
            foreach (var logWriter in _logWriters)
            {
                logWriter.WriteLog(logEntry);
            }
        }

        /// <summary>
        /// Returns a new array on each call, so changing it does not change the contained writers.
        /// </summary>
        public ILogWriter[] LogWriters => _logWriters.ToArray();

        public void Add(ILogWriter logWriter)
        {
            // The same writer may be added twice and then receives each event twice.
            _logWriters.Add(logWriter);
        }

        public void Remove(ILogWriter logWriter)
        {
            // Removes only the first matching entry, and does nothing if the writer is absent.
            _logWriters.Remove(logWriter);
        }
    }
}
