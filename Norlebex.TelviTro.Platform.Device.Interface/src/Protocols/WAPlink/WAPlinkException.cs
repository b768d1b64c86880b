using System;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.WAPlink
{
    /// <summary>
    /// An error while communicating with a device through the WAPlink protocol.
    /// </summary>
    public class WAPlinkException : Exception
    {
        public WAPlinkException(string message) : base(message)
        {
        }
    }
}
