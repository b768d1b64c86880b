/*
 * Picks between the two shared message fonts; unknown values fall back to regular.
 */
namespace Norlebex.TelviTro.NetworkIDCloneTool
{
    public enum fontType
    {
        regular = 0,
        bold
    }
}
