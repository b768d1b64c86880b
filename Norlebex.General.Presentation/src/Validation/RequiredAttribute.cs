namespace Norlebex.General.Presentation.Validation
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Validate if want to determine whether a string is the string empty ("") or null reference.
    /// </summary>
    public class RequiredAttribute : ValidatorBase
    {
        /// <summary>
        /// Check string and its empty or null if not return Error.
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="value">Field value</param>
        /// <returns>Result</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Int32.ToString(System.String)", Justification = "Doesn't make sense here.")]
        public override string Validate(string name, object value)
        {
            // A non-string property value is checked by its text; null is reported as missing.
            var stringValue = value?.ToString();
            if (string.IsNullOrEmpty(stringValue))
            {
                return "Required;" + name;
            }

            return null;
        }
    }
}
