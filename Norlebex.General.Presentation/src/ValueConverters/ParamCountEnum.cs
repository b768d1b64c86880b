namespace Norlebex.General.Presentation.ValueConverters
{
    /// <summary>
    /// How a converter's parameter count is checked.
    /// </summary>
    public enum ParamCountEnum
    {
        Exact,
        AtLeast
    }
}
