/*
 * Abstraction over a blocking sleep, so code that waits can be given another implementation.
 */
namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Common
{
    public interface IThread
    {
        void Sleep(int milliseconds);
    }
}
