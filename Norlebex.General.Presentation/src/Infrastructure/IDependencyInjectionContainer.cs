using System;

namespace Norlebex.General.Presentation.Infrastructure
{
    /// <summary>
    /// The dependency injection container as this library uses it; the program hands in an adapter.
    /// </summary>
    public interface IDependencyInjectionContainer
    {
        void RegisterSingleton<TTo>();

        void RegisterSingletonInstance<TTo>(TTo instance);

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeCallback) where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeCallback) where TTo : TFrom;

        void RegisterType<TFrom, TTo>() where TTo : TFrom;

        T Resolve<T>();

        IChildDependencyInjectionContainer CreateChildContainer();
    }
}
