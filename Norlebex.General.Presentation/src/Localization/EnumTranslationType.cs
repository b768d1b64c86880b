namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Which text of an enum value is wanted.
    /// </summary>
    public enum EnumTranslationType
    {
        Normal,
        DescriptionField,
        DescriptionTitleField,
        ShortDescriptionField
    }
}
