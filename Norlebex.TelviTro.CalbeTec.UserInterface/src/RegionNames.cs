/*
 * Holds region address constants; TabBar's address is nested under MainContent's path within the
 * MainShell root.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface
{
    public static class RegionNames
    {
        public const string MainContent = "region://MainShell/MainContent";
        public const string MainMenu = "region://MainShell/MainMenu";
        public const string TabBar = "region://MainShell/MainContent/TabBar";
    }
}
