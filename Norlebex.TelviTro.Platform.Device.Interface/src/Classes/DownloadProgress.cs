namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// Reports the progress of a firmware download in percent, with the current step's description.
    /// </summary>
    public delegate void DownloadProgress(uint percentage, string message);
}
