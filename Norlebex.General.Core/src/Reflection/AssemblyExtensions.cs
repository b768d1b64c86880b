using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Norlebex.General.Core.Reflection
{
    public static class AssemblyExtensions
    {
        private const string ResourcesSuffix = ".resources";

        /// <summary>
        /// The base names of the assembly's resource files (.resources), as a ResourceManager takes them.
        /// </summary>
        public static IEnumerable<string> GetResourceStreamNames(this Assembly assembly)
        {
            return assembly.GetManifestResourceNames().Where(n => n.EndsWith(ResourcesSuffix)).Select(n => n.Substring(0, n.Length - ResourcesSuffix.Length));
        }
    }
}
