namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID
{
    /// <summary>
    /// A filter on HID devices; members left unset (0 or null) match any device.
    /// </summary>
    public class HidDeviceIdentifier
    {
        public ushort VendorId { get; set; }

        public int ProductId { get; set; }

        public string Manufacturer { get; set; }

        public string Product { get; set; }

        public string SerialNumber { get; set; }

        public bool Match(HidDevice device)
        {
            return (VendorId == 0 || VendorId == device.VendorId)
                && (ProductId == 0 || ProductId == device.ProductId)
                && (Manufacturer == null || Manufacturer == device.Manufacturer)
                && (Product == null || Product == device.Product)
                && (SerialNumber == null || SerialNumber == device.SerialNumber);
        }
    }
}
