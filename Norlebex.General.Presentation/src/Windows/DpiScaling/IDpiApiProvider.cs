namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    public interface IDpiApiProvider
    {
        /// <summary>
        /// The DPI functions, or null where the operating system has no per-monitor DPI.
        /// </summary>
        IDpiApi GetApi();
    }
}
