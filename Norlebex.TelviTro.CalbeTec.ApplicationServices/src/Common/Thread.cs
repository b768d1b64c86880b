/*
 * Implements the sleep abstraction by blocking the calling thread for the given number of
 * milliseconds.
 */
namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Common
{
    public class Thread : IThread
    {
        public void Sleep(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
        }
    }
}
