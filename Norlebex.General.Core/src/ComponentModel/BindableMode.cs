/*
 * Three binding directions: both ways, read-only, or write-only.
 */
namespace Norlebex.General.Core.ComponentModel
{
    public enum BindableMode
    {
        TwoWay,
        ReadOnly,
        WriteOnly
    }
}
