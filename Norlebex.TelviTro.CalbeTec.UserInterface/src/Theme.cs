/*
 * Names the two theme choices, Norlebex and Elroto.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface
{
    public enum Theme
    {
        Norlebex,
        Elroto
    }
}
