/*
 * Immutable pair of a registered type and its registration name, produced when listing a
 * container's singleton registrations.
 */
using System;

namespace Norlebex.General.IoC.Unity
{
    public sealed class SingletonRegistration
    {
        internal SingletonRegistration(Type type, string instanceName)
        {
            Type = type;
            InstanceName = instanceName;
        }

        public Type Type { get; private set; }

        public string InstanceName { get; private set; }
    }
}
