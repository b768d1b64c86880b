using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Common
{
    /// <summary>
    /// An attached device that firmware may be installed on.
    /// </summary>
    public interface IUpgradableDevice
    {
        IDevice Device { get; }

        FirmwareVersion FirmwareVersion { get; }

        string SerialNumber { get; }
    }
}
