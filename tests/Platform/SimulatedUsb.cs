using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Norlebex.Tests.Platform
{
    /// <summary>
    /// A fresh folder for the USB device stand-in: each file in it is one plugged device.
    /// </summary>
    public sealed class SimulatedUsb : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "usb-" + Guid.NewGuid().ToString("N"));

        public SimulatedUsb()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("TELVITRO_SIMULATED_USB", Folder);
        }

        /// <summary>
        /// Plugs a Roger device; product 0101 is a Roger On 3, 0102 a Roger Select 3.
        /// </summary>
        public string Plug(string name, uint internalId, string productId = "0101", string vendorId = "2c4e", ushort deviceType = 1234, uint firmware = 0x04010000, string networkId = "4242")
        {
            var file = Path.Combine(Folder, name);
            File.WriteAllLines(file, new[]
            {
                "vendorId=" + vendorId, "productId=" + productId, "description=" + name, "product=" + name,
                "internalId=" + internalId, "version=4.1.0.7", "deviceType=" + deviceType, "serial=SN" + internalId,
                "item.2050=" + (100000 + internalId), "item.2052=" + firmware, "item.2057=" + networkId, "item.2064=513"
            });
            return file;
        }

        public string Stored(string name, string key)
        {
            return File.ReadAllLines(Path.Combine(Folder, name)).Last(l => l.StartsWith(key + "=")).Split('=')[1];
        }

        /// <summary>
        /// Waits until a condition holds, at most a few seconds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 50 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
