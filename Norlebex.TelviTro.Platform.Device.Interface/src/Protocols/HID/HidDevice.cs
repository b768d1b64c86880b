using System;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID
{
    /// <summary>
    /// An opened HID interface: its attributes and strings, and report input and output.
    /// </summary>
    public class HidDevice : IDisposable
    {
        /// <summary>
        /// Report length in bytes: the report ID followed by 64 bytes of data.
        /// </summary>
        public const int ReportLength = 65;

        private readonly SafeFileHandle _handle;
        private bool _disposed;

        public HidDevice(string devicePath, string description)
        {
            DevicePath = devicePath;
            _handle = NativeMethods.CreateFile(devicePath);
            if (_handle.IsInvalid)
            {
                throw new HidException("Cannot open HID device " + devicePath);
            }

            var attributes = new NativeMethods.HIDD_ATTRIBUTES();
            attributes.Size = System.Runtime.InteropServices.Marshal.SizeOf(attributes);
            NativeMethods.HidD_GetAttributes(_handle, ref attributes);
            VendorId = attributes.VendorID;
            ProductId = attributes.ProductID;
            Manufacturer = ReadString(NativeMethods.HidD_GetManufacturerString);
            Product = ReadString(NativeMethods.HidD_GetProductString);
            SerialNumber = ReadString(NativeMethods.HidD_GetSerialNumberString);
        }

        public string DevicePath { get; }

        public ushort VendorId { get; }

        public ushort ProductId { get; }

        public string Manufacturer { get; }

        public string Product { get; }

        public string SerialNumber { get; }

        /// <summary>
        /// Sends one output report; the report is padded to <see cref="ReportLength"/>.
        /// </summary>
        public void Write(byte[] report)
        {
            var buffer = new byte[ReportLength];
            Array.Copy(report, buffer, Math.Min(report.Length, ReportLength));
            int written;
            if (_disposed || !NativeMethods.WriteFile(_handle, buffer, buffer.Length, out written))
            {
                throw new HidException("Cannot write to HID device " + DevicePath);
            }
        }

        /// <summary>
        /// Receives one input report.
        /// </summary>
        public byte[] Read()
        {
            var buffer = new byte[ReportLength];
            int read;
            if (_disposed || !NativeMethods.ReadFile(_handle, buffer, buffer.Length, out read))
            {
                throw new HidException("Cannot read from HID device " + DevicePath);
            }
            return buffer;
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                NativeMethods.CloseHandle(_handle);
                _disposed = true;
            }
        }

        private delegate bool StringGetter(SafeFileHandle handle, byte[] buffer, int bufferLength);

        private string ReadString(StringGetter getter)
        {
            var buffer = new byte[256];
            return getter(_handle, buffer, buffer.Length) ? Encoding.Unicode.GetString(buffer).TrimEnd('\0') : string.Empty;
        }
    }
}
