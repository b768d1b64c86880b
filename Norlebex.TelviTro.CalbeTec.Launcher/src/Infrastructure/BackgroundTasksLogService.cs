/*
 * Gives the background task infrastructure its log methods by forwarding debug, formatted debug
 * and error calls, unchanged, to an injected ILogService.
 */
using System;
using Norlebex.General.Core;
using Norlebex.General.Core.Logging;
using Norlebex.General.Presentation.Threading;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Infrastructure
{
    public class BackgroundTasksLogService : IBackgroundTasksLogService
    {
        private readonly ILogService _logService;

        /// <summary>
        /// The attribute carries no explicit name. A null log service fails at construction.
        /// </summary>
        public BackgroundTasksLogService([LogServiceName]ILogService logService)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        public void DebugFormat(string format, params object[] args)
        {
            _logService.DebugFormat(format, args);
        }

        public void Debug(object message)
        {
            _logService.Debug(message);
        }

        public void Error(object message, Exception t)
        {
            _logService.Error(message, t);
        }
    }
}
