/*
 * Builds log category names from types, optionally with an identification appended, and gives the
 * default value of a type at runtime.
 */
using System;
using System.Linq;

namespace Norlebex.General.Logging
{
    public static class TypeExtensions
    {
        public static string AsLogCategory(this Type type)
        {
            Guard.ArgumentNotNull(type, nameof(type));
            if (type.IsGenericType)
            {
                var genericType = type.GetGenericTypeDefinition();
                var genericArguments = type.GetGenericArguments();
                if (genericType != null)
                {
                    var arguments = genericArguments
                        .Select(t => t != null ? t.Name : string.Empty)
                        .ToArray();
                    // Uses the definition's full name and the arguments' short names, e.g.
                    // List<int> gives "System.Collections.Generic.List`1<Int32>".
                    return FormattableString.Invariant($"{genericType.FullName}<{string.Join(",", arguments)}>");
                }
            }

            return type.FullName;
        }

        public static string AsLogCategory(this Type type, object identification)
        {
            var typeName = AsLogCategory(type);
            Guard.ArgumentNotNull(identification, nameof(identification));
            // For example, "My.Service(42)". The type is checked before the identification, so a
            // null type is reported first.
            return FormattableString.Invariant($"{typeName}({identification})");
        }

        public static object GetDefault(this Type type)
        {
            if (type.IsValueType)
            {
                // A value type yields its zero-initialised instance, and any other type yields
                // null.
                return Activator.CreateInstance(type);
            }
            return null;
        }
    }
}
