namespace Norlebex.General.Presentation.Validation
{
    public interface IValidator
    {
        /// <summary>
        /// The error message for the named value, or null if it is valid.
        /// </summary>
        string Validate(string name, object value);
    }
}
