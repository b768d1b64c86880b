using System;

namespace Norlebex.General.Core.Logging
{
    /// <summary>
    /// Marks a constructor parameter of type <see cref="ILogService"/> that gets its own named log
    /// service; the name is <see cref="ExplicitName"/> if given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class LogServiceNameAttribute : Attribute
    {
        public string ExplicitName { get; set; }
    }
}
