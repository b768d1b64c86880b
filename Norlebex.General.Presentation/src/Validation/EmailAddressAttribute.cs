namespace Norlebex.General.Presentation.Validation
{
    using System.Diagnostics.CodeAnalysis;
    using Norlebex.General.Core;

    /// <summary>
    /// Validates if the specified string value is a valid email address
    /// </summary>
    public class EmailAddressAttribute : ValidatorBase
    {
        private System.ComponentModel.DataAnnotations.EmailAddressAttribute _emailAddressAttribute;

        public EmailAddressAttribute()
        {
            _emailAddressAttribute = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();
        }

        /// <summary>
        /// Validate the string value with email format
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="value">Field value</param>
        /// <returns>Result</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)", Justification = "Wrong detection. Not relevant.")]
        public override string Validate(string name, object value)
        {
            // Non-string and empty values pass so that emptiness is left to RequiredAttribute.
            var stringValue = value as string;

            if (stringValue == null || string.IsNullOrEmpty(stringValue))
            {
                return null;
            }
            var isValid = _emailAddressAttribute.IsValid(stringValue);
            
            // The result is a message key and the field name separated by ';', or null when valid.
            return !isValid ? Format.Invariant("InvalidEmail;{0}", name) : null;
        }
    }
}
