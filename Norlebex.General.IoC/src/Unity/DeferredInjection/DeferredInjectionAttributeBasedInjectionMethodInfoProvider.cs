/*
 * Finds the method a class names for deferred injection. The first attribute in the array that is
 * a TAttribute supplies a method name through the callback, and that name is looked up among the
 * type's public instance methods. If the attribute matches but the method is missing, the code
 * throws NotSupportedException rather than returning false, so the resolve fails instead of
 * silently skipping injection.
 */
using System;
using System.Globalization;
using System.Reflection;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    public class DeferredInjectionAttributeBasedInjectionMethodInfoProvider<TAttribute> : IDeferredInjectionMethodInfoProvider
        where TAttribute : Attribute
    {
        /// <summary>
        /// Non-public and static methods are not found, so a name that points at one of them ends
        /// in the exception below.
        /// </summary>
        private const BindingFlags MethodBindingFlags = BindingFlags.Public | BindingFlags.Instance;

        private readonly Func<TAttribute, string> _injectionMethodNameCallback;

        public DeferredInjectionAttributeBasedInjectionMethodInfoProvider(Func<TAttribute, string> injectionMethodNameCallback)
        {
            _injectionMethodNameCallback = injectionMethodNameCallback.ArgumentNotNull(nameof(injectionMethodNameCallback));
        }

        public bool TryGetInjectionMethodInfo(Type classType, Attribute[] attributes, out MethodInfo injectionMethod)
        {
            foreach (var attribute in attributes)
            {
                var injectionAttribute = attribute as TAttribute;
                if (injectionAttribute != null)
                {
                    var injectionMethodName = _injectionMethodNameCallback(injectionAttribute);
                    // If the name is overloaded, GetMethod throws AmbiguousMatchException instead.
                    injectionMethod = classType.GetMethod(injectionMethodName, MethodBindingFlags);
                    if (injectionMethod == null)
                    {
                        throw new NotSupportedException(string.Format(
                            CultureInfo.InvariantCulture,
                            "Injection method with name '{0}' not found on type '{1}'",
                            injectionMethodName,
                            classType));
                    }

                    return true;
                }
            }

            injectionMethod = null;
            return false;
        }
    }
}
