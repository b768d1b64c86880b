/*
 * Contract for registering log writers by name with a factory callback, and for attaching writer
 * assignments to a name.
 */
using System;
using Norlebex.General.Logging.LogWriters;

namespace Norlebex.General.Logging.Management
{
    public interface ILogWriterContainerRegistration
    {
        void RegisterLogWriter<T>(string name, Func<string, T> creationCallback) where T : class, ILogWriter;

        void RegisterLogWriterAssignments(string name, LogWriterAssignment[] assignments);
    }
}
