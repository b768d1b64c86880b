using System.IO;

namespace Norlebex.TelviTro.Platform.Device.Interface.Classes
{
    /// <summary>
    /// Installs Helios firmware images (.helios files).
    /// </summary>
    public interface IHeliosFirmwareClass
    {
        /// <summary>
        /// The generation returned here is the dllGeneration passed to the other two methods.
        /// </summary>
        uint RetrieveDLLGeneration(string targetFwVersion, ushort deviceType);

        bool RetrieveFWInfoFromHeliosFile(FileInfo info, uint dllGeneration, ref string imageInfos, ref uint nbOfSteps);

        bool DownloadFirmware(FileInfo file, uint dllGeneration, string sHeliosSerial, DownloadProgress cb, ref uint currentPercentage, ref int currentProgressStep, int totalProgressSteps, uint nMaxStepsDuringFWUpdate);
    }
}
