using System;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID
{
    /// <summary>
    /// An error while communicating with a device through the HID protocol.
    /// </summary>
    public class HidException : Exception
    {
        public HidException(string message) : base(message)
        {
        }
    }
}
