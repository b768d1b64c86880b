using System;

namespace Norlebex.General.Presentation.Infrastructure
{
    /// <summary>
    /// A child container; an implementation is also an <see cref="IDependencyInjectionContainer"/>.
    /// </summary>
    public interface IChildDependencyInjectionContainer : IDisposable
    {
        void RegisterExternallyControlledInstance<T>(T instance);

        IChildDependencyInjectionContainer CreateChildContainer();
    }
}
