namespace Norlebex.General.Core.Net
{
    /// <summary>
    /// Web Proxy Usage Option
    /// </summary>
    /// <remarks>
    /// Domain = General/Net
    /// </remarks>
    public enum WebProxyUsage
    {
        /// <summary>
        /// No Web Proxy is Used
        /// </summary>
        NoProxy,

        /// <summary>
        /// The Platform Runs in Auto Detect Proxy Mode
        /// </summary>
        AutoDetect,

        /// <summary>
        /// The Platform Runs in Manual Web Proxy Configuration Mode
        /// </summary>
        ManualConfiguration
    }
}
