/*
 * Builds the library's dependency injection container by wrapping a new, empty Unity container.
 */
using Norlebex.General.IoC.Unity;
using global::Unity;

namespace Norlebex.General.IoC
{
   public static class DependencyInjectionContainerFactory
   {
      public static IDependencyInjectionContainer CreateDependencyInjectionContainer()
         => new UnityBasedDependencyInjectionContainer(new UnityContainer());
   }
}
