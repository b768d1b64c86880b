/*
 * Contract for debug messages, formatted or plain, and errors with their exception.
 */
using System;

namespace Norlebex.General.Presentation.Threading
{
    public interface IBackgroundTasksLogService
    {
        void DebugFormat(string format, params object[] args);

        void Debug(object message);

        void Error(object message, Exception exception);
    }
}
