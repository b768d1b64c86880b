/*
 * Argument list of an intercepted call, indexable by position or by parameter name, with
 * reflection metadata for each parameter.
 */
using System.Collections;
using System.Reflection;

namespace Norlebex.General.IoC.Interception
{
    public interface IParameterCollection : IList
    {
        ParameterInfo GetParameterInfo(int index);
        ParameterInfo GetParameterInfo(string parameterName);
        object this[string parameterName] { get; set; }
    }
}
