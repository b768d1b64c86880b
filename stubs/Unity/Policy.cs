// Stand-in (not product code): policies, selection, registrations, injection members and resolver
// overrides of the Unity container stand-in; see Container.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Attributes;
using Unity.Builder;
using Unity.Lifetime;
using Unity.ObjectBuilder.BuildPlan.Selection;
using Unity.Policy;
using Unity.Registration;
using Unity.ResolverPolicy;

namespace Unity.Policy
{
    public interface IBuilderPolicy
    {
    }

    public interface IResolverPolicy : IBuilderPolicy
    {
        object Resolve(IBuilderContext context);
    }

    public interface IConstructorSelectorPolicy : IBuilderPolicy
    {
        SelectedConstructor SelectConstructor(IBuilderContext context);
    }

    public interface IMethodSelectorPolicy : IBuilderPolicy
    {
        IEnumerable<SelectedMethod> SelectMethods(IBuilderContext context);
    }

    public interface IPolicySet
    {
    }

    public interface IPolicyList
    {
        /// <summary>
        /// The policy stored for the key (keys with the same type and name are one), else the default; null if neither.
        /// </summary>
        IBuilderPolicy Get(Type policyInterface, object buildKey);

        void Set(Type policyInterface, IBuilderPolicy policy, object buildKey);

        void SetDefault(Type policyInterface, IBuilderPolicy policy);
    }

    public static class PolicyListExtensions
    {
        public static T Get<T>(this IPolicyList policies, object buildKey) where T : IBuilderPolicy
            => (T)policies.Get(typeof(T), buildKey);

        public static void Set<T>(this IPolicyList policies, T policy, object buildKey) where T : IBuilderPolicy
            => policies.Set(typeof(T), policy, buildKey);

        public static void SetDefault<T>(this IPolicyList policies, T policy) where T : IBuilderPolicy
            => policies.SetDefault(typeof(T), policy);
    }

    /// <summary>
    /// Policies by interface and key, and defaults by interface, over an inner list that is asked
    /// for what this one lacks: a resolve's list over its container's, a child container's over its parent's.
    /// </summary>
    internal class PolicyList : IPolicyList
    {
        private readonly PolicyList _inner;
        private readonly Dictionary<KeyValuePair<Type, object>, IBuilderPolicy> _policies = new Dictionary<KeyValuePair<Type, object>, IBuilderPolicy>();
        private readonly Dictionary<Type, IBuilderPolicy> _defaults = new Dictionary<Type, IBuilderPolicy>();

        public PolicyList(PolicyList inner)
        {
            _inner = inner;
        }

        public IBuilderPolicy Get(Type policyInterface, object buildKey)
        {
            return GetStored(new KeyValuePair<Type, object>(policyInterface, Normalize(buildKey))) ?? GetDefault(policyInterface);
        }

        public void Set(Type policyInterface, IBuilderPolicy policy, object buildKey)
        {
            _policies[new KeyValuePair<Type, object>(policyInterface, Normalize(buildKey))] = policy;
        }

        public void SetDefault(Type policyInterface, IBuilderPolicy policy)
        {
            _defaults[policyInterface] = policy;
        }

        private IBuilderPolicy GetStored(KeyValuePair<Type, object> key)
        {
            return _policies.TryGetValue(key, out var policy) ? policy : _inner?.GetStored(key);
        }

        private IBuilderPolicy GetDefault(Type policyInterface)
        {
            return _defaults.TryGetValue(policyInterface, out var policy) ? policy : _inner?.GetDefault(policyInterface);
        }

        private static object Normalize(object buildKey)
        {
            return buildKey is INamedType namedType ? new NamedTypeBuildKey(namedType.Type, namedType.Name) : buildKey;
        }
    }
}

namespace Unity.ObjectBuilder.BuildPlan.Selection
{
    public class SelectedConstructor
    {
        public SelectedConstructor(ConstructorInfo constructor, IResolverPolicy[] parameterResolvers)
        {
            Constructor = constructor;
            ParameterResolvers = parameterResolvers;
        }

        public ConstructorInfo Constructor { get; }

        public IResolverPolicy[] ParameterResolvers { get; }
    }

    public class SelectedMethod
    {
        public SelectedMethod(MethodInfo method, IResolverPolicy[] parameterResolvers)
        {
            Method = method;
            ParameterResolvers = parameterResolvers;
        }

        public MethodInfo Method { get; }

        public IResolverPolicy[] ParameterResolvers { get; }
    }

    /// <summary>
    /// Selects the public constructor marked with the attribute, else the one with the most
    /// parameters; more than one marked, or a tie, is an error.
    /// </summary>
    public abstract class ConstructorSelectorPolicyBase<TInjectionConstructorMarkerAttribute> : IConstructorSelectorPolicy
        where TInjectionConstructorMarkerAttribute : Attribute
    {
        public SelectedConstructor SelectConstructor(IBuilderContext context)
        {
            var type = context.BuildKey.Type;
            var constructors = type.GetConstructors();
            var marked = constructors.Where(c => c.IsDefined(typeof(TInjectionConstructorMarkerAttribute), true)).ToArray();
            if (marked.Length > 1)
            {
                throw new InvalidOperationException("The type " + type + " has more than one injection constructor.");
            }
            var constructor = marked.SingleOrDefault();
            if (constructor == null)
            {
                var longest = constructors.OrderByDescending(c => c.GetParameters().Length).ToArray();
                if (longest.Length == 0)
                {
                    throw new InvalidOperationException("The type " + type + " has no public constructor.");
                }
                if (longest.Length > 1 && longest[0].GetParameters().Length == longest[1].GetParameters().Length)
                {
                    throw new InvalidOperationException("The type " + type + " has several constructors of " + longest[0].GetParameters().Length + " parameters.");
                }
                constructor = longest[0];
            }
            return new SelectedConstructor(constructor, constructor.GetParameters().Select(CreateResolver).ToArray());
        }

        protected abstract IResolverPolicy CreateResolver(ParameterInfo parameter);
    }

    /// <summary>
    /// Selects the public instance methods marked with the attribute.
    /// </summary>
    public abstract class MethodSelectorPolicyBase<TMarkerAttribute> : IMethodSelectorPolicy
        where TMarkerAttribute : Attribute
    {
        public IEnumerable<SelectedMethod> SelectMethods(IBuilderContext context)
        {
            return context.BuildKey.Type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.IsDefined(typeof(TMarkerAttribute), true))
                .Select(m => new SelectedMethod(m, m.GetParameters().Select(CreateResolver).ToArray())).ToList();
        }

        protected abstract IResolverPolicy CreateResolver(ParameterInfo parameter);
    }

    internal class DefaultConstructorSelectorPolicy : ConstructorSelectorPolicyBase<InjectionConstructorAttribute>
    {
        protected override IResolverPolicy CreateResolver(ParameterInfo parameter)
            => DependencyResolutionAttribute.CreateDefaultResolver(parameter);
    }

    internal class DefaultMethodSelectorPolicy : MethodSelectorPolicyBase<InjectionMethodAttribute>
    {
        protected override IResolverPolicy CreateResolver(ParameterInfo parameter)
            => DependencyResolutionAttribute.CreateDefaultResolver(parameter);
    }
}

namespace Unity.Attributes
{
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InjectionMethodAttribute : Attribute
    {
    }

    public abstract class DependencyResolutionAttribute : Attribute
    {
        public abstract IResolverPolicy CreateResolver(Type typeToResolve);

        internal static IResolverPolicy CreateDefaultResolver(ParameterInfo parameter)
        {
            var attribute = parameter.GetCustomAttributes(false).OfType<DependencyResolutionAttribute>().FirstOrDefault();
            return attribute?.CreateResolver(parameter.ParameterType) ?? new NamedTypeDependencyResolverPolicy(parameter.ParameterType, null);
        }
    }

    /// <summary>
    /// Resolves the parameter or property with the given registration name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class DependencyAttribute : DependencyResolutionAttribute
    {
        /// <summary>
        /// This stub has only the named constructor, while Unity's DependencyAttribute also has a
        /// parameterless one for the unnamed registration, so [Dependency] without a name does not
        /// compile here.
        /// </summary>
        public DependencyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override IResolverPolicy CreateResolver(Type typeToResolve)
        {
            return new NamedTypeDependencyResolverPolicy(typeToResolve, Name);
        }
    }
}

namespace Unity.ResolverPolicy
{
    /// <summary>
    /// Resolves a dependency by type and name within the current build.
    /// </summary>
    public class NamedTypeDependencyResolverPolicy : IResolverPolicy
    {
        public NamedTypeDependencyResolverPolicy(Type type, string name)
        {
            Type = type;
            Name = name;
        }

        public Type Type { get; }

        public string Name { get; }

        public object Resolve(IBuilderContext context)
        {
            return context.NewBuildUp(Type, Name);
        }
    }
}

namespace Unity.Registration
{
    public interface IContainerRegistration
    {
        Type RegisteredType { get; }

        string Name { get; }

        Type MappedToType { get; }
    }

    /// <summary>
    /// An explicit registration; a build starts with it as its build key.
    /// </summary>
    public class ContainerRegistration : IContainerRegistration, INamedType, IPolicySet
    {
        internal ContainerRegistration(UnityContainer owner, Type registeredType, string name, Type mappedToType, LifetimeManager lifetimeManager)
        {
            Owner = owner;
            RegisteredType = registeredType;
            Name = string.IsNullOrEmpty(name) ? null : name;
            MappedToType = mappedToType;
            LifetimeManager = lifetimeManager;
        }

        public Type RegisteredType { get; }

        public string Name { get; }

        public Type MappedToType { get; }

        public LifetimeManager LifetimeManager { get; }

        Type INamedType.Type => RegisteredType;

        internal UnityContainer Owner { get; }

        internal Func<IUnityContainer, object> InjectionFactory { get; set; }

        internal Injection.InjectionConstructor InjectionConstructor { get; set; }
    }
}

namespace Unity.Injection
{
    public abstract class InjectionMember
    {
        internal abstract void AddPolicies(ContainerRegistration registration);
    }

    /// <summary>
    /// Selects the constructor whose parameter types are those of the given ResolvedParameters.
    /// </summary>
    public class InjectionConstructor : InjectionMember
    {
        private readonly ResolvedParameter[] _parameters;

        public InjectionConstructor(params object[] parameterValues)
        {
            // Every value must be a ResolvedParameter, so any other value throws
            // InvalidCastException here; Unity's InjectionConstructor also accepts Type objects,
            // which it resolves, and plain values, which it injects as given.
            _parameters = parameterValues.Cast<ResolvedParameter>().ToArray();
        }

        internal override void AddPolicies(ContainerRegistration registration)
        {
            registration.InjectionConstructor = this;
        }

        internal SelectedConstructor Select(Type type)
        {
            var constructor = type.GetConstructor(_parameters.Select(p => p.ParameterType).ToArray());
            if (constructor == null)
            {
                throw new InvalidOperationException("The type " + type + " has no constructor of the given parameter types.");
            }
            return new SelectedConstructor(constructor, _parameters.Select(p => (IResolverPolicy)new NamedTypeDependencyResolverPolicy(p.ParameterType, p.Name)).ToArray());
        }
    }

    public class InjectionFactory : InjectionMember
    {
        private readonly Func<IUnityContainer, object> _factoryFunc;

        /// <summary>
        /// Unity's InjectionFactory also has an overload whose delegate receives the requested type
        /// and name; this stub offers only the container-only form.
        /// </summary>
        public InjectionFactory(Func<IUnityContainer, object> factoryFunc)
        {
            _factoryFunc = factoryFunc;
        }

        internal override void AddPolicies(ContainerRegistration registration)
        {
            registration.InjectionFactory = _factoryFunc;
        }
    }

    public class ResolvedParameter
    {
        public ResolvedParameter(Type parameterType) : this(parameterType, null)
        {
        }

        public ResolvedParameter(Type parameterType, string name)
        {
            ParameterType = parameterType;
            Name = name;
        }

        public Type ParameterType { get; }

        public string Name { get; }
    }

    public class ResolvedParameter<TParameter> : ResolvedParameter
    {
        /// <summary>
        /// Unity's generic ResolvedParameter also has a parameterless constructor for the unnamed
        /// registration, while this stub requires a name argument.
        /// </summary>
        public ResolvedParameter(string name) : base(typeof(TParameter), name)
        {
        }
    }
}

namespace Unity.Resolution
{
    /// <summary>
    /// Gives the value of a constructor or method parameter during a resolve.
    /// </summary>
    public abstract class ResolverOverride
    {
        internal abstract bool TryGetValue(Type buildType, ParameterInfo parameter, out object value);
    }

    public class ParameterOverride : ResolverOverride
    {
        private readonly string _parameterName;
        private readonly object _parameterValue;

        public ParameterOverride(string parameterName, object parameterValue)
        {
            _parameterName = parameterName;
            _parameterValue = parameterValue;
        }

        internal override bool TryGetValue(Type buildType, ParameterInfo parameter, out object value)
        {
            value = _parameterValue;
            return parameter.Name == _parameterName;
        }
    }

    public class DependencyOverride : ResolverOverride
    {
        private readonly Type _typeToConstruct;
        private readonly object _dependencyValue;

        public DependencyOverride(Type typeToConstruct, object dependencyValue)
        {
            _typeToConstruct = typeToConstruct;
            _dependencyValue = dependencyValue;
        }

        internal override bool TryGetValue(Type buildType, ParameterInfo parameter, out object value)
        {
            value = _dependencyValue;
            // This override applies only to a parameter whose declared type is exactly the given
            // type, while Unity's DependencyOverride applies to every dependency of that type in
            // the build, properties included.
            return parameter.ParameterType == _typeToConstruct;
        }
    }

    public class TypeBasedOverride : ResolverOverride
    {
        private readonly Type _targetType;
        private readonly ResolverOverride _innerOverride;

        public TypeBasedOverride(Type targetType, ResolverOverride innerOverride)
        {
            _targetType = targetType;
            _innerOverride = innerOverride;
        }

        internal override bool TryGetValue(Type buildType, ParameterInfo parameter, out object value)
        {
            value = null;
            return buildType == _targetType && _innerOverride.TryGetValue(buildType, parameter, out value);
        }
    }

    /// <summary>
    /// Several overrides; the last one added that applies wins.
    /// </summary>
    public class CompositeResolverOverride : ResolverOverride
    {
        private readonly List<ResolverOverride> _overrides = new List<ResolverOverride>();

        public void AddRange(IEnumerable<ResolverOverride> newOverrides)
        {
            _overrides.AddRange(newOverrides);
        }

        internal override bool TryGetValue(Type buildType, ParameterInfo parameter, out object value)
        {
            foreach (var resolverOverride in Enumerable.Reverse(_overrides))
            {
                if (resolverOverride.TryGetValue(buildType, parameter, out value))
                {
                    return true;
                }
            }
            value = null;
            return false;
        }
    }
}
