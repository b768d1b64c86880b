using System;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Upgrade
{
    /// <summary>
    /// A subscription to notifications; unsubscribing (or disposing) ends it.
    /// </summary>
    public interface ISubscription : IDisposable
    {
        void Unsubscribe();
    }
}
