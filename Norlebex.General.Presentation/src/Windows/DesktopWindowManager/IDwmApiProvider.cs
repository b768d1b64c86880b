/*
 * Supplies the Desktop Window Manager functions to the callers that need them.
 */
namespace Norlebex.General.Presentation.Windows.DesktopWindowManager
{
    public interface IDwmApiProvider
    {
        IDwmApi GetApi();
    }
}
