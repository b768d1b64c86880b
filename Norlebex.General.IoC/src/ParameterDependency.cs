using System;
using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC
{
    /// <summary>
    /// Names one constructor argument to be resolved from the container, optionally by registration
    /// name.
    /// </summary>
    public class ParameterDependency
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Norlebex.General.IoC.ParameterDependency"/> class.
        /// </summary>
        /// <param name="parameterType">Type of the parameter. Cannot be null.</param>
        /// <param name="instanceNameOrNull">Name of the instance, or null in case of 
        /// <paramref name="parameterType"/> is not registered in/using name.</param>
        public ParameterDependency(Type parameterType, string instanceNameOrNull)
        {
            // Rejects a null type here, before the dependency reaches container registration.
            ParameterType = parameterType.ArgumentNotNull(nameof(parameterType));
            // Null is allowed and means the default, unnamed registration; it is passed on as a
            // separate case when building the resolved parameter.
            InstanceName = instanceNameOrNull;
        }

        /// <summary>
        /// Gets the type of the parameter. Cannot be null.
        /// </summary>
        public Type ParameterType { get; private set; }
        /// <summary>
        /// Gets the name of the instance, or null in case of <see cref="ParameterType"/> is not registered in/using name.
        /// </summary>
        public string InstanceName { get; private set; }
    }
}
