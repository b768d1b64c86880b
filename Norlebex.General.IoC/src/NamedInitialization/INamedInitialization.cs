/*
 * Component that accepts a name through its Initialize method.
 */
namespace Norlebex.General.IoC.NamedInitialization
{
    public interface INamedInitialization
    {
        void Initialize(string name);
    }
}
