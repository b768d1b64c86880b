namespace Norlebex.General.Presentation.Validation
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text.RegularExpressions;
    using Norlebex.General.Core;

    /// <summary>
    /// Validates if the entered value matches the defined regex.
    /// </summary>
    public class MatchRegexAttribute : ValidatorBase
    {
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "May be used by DataAnnotations")]
        public string Pattern { get; set; }

        /// <summary>
        /// Validate the string against the pattern.
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="value">Field value</param>
        /// <returns>Result</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Int32.ToString(System.String)", Justification = "Doesn't make sense here.")]
        public override string Validate(string name, object value)
        {
            // Non-string values and a missing pattern are treated as valid.
            var stringValue = value as string;

            if (stringValue == null || string.IsNullOrEmpty(this.Pattern))
            {
                return null;
            }

            // The pattern is matched anywhere in the value unless it is anchored, and a new Regex
            // is built on every call.
            var regex = new Regex(this.Pattern);
            var isValid = regex.IsMatch(stringValue);

            return !isValid ? Format.Invariant("InvalidCharacters;{0}", name) : null;
        }
    }
}
