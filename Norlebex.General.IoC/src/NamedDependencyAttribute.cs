using System;

namespace Norlebex.General.IoC
{
    /// <summary>
    /// Marks a constructor parameter that gets the registration with the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NamedDependencyAttribute : Attribute
    {
        public NamedDependencyAttribute(string instanceName)
        {
            InstanceName = instanceName;
        }

        public string InstanceName { get; }
    }
}
