/*
 * Supplies an instance for a type and name. A null result means none was found.
 */
using System;

namespace Norlebex.General.IoC.ExternalLookup
{
    public interface IExternalLookup
    {
        object Lookup(Type type, string name);
    }
}
