namespace Norlebex.General.Presentation.Validation
{
    using System.Diagnostics.CodeAnalysis;
    using Norlebex.General.Core;

    /// <summary>
    /// Validates if the length of a string falls into the specified range.
    /// </summary>
    public class RequiredLengthAttribute : ValidatorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredLengthAttribute"/> class.
        /// </summary>
        public RequiredLengthAttribute()
        {
            // The extreme values mean "no bound" and Validate skips a side that still holds them.
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredLengthAttribute"/> class.
        /// </summary>
        /// <param name="length">
        /// The length.
        /// </param>
        public RequiredLengthAttribute(int length)
        {
            // A single length makes minimum and maximum equal, which reports as ExactLength.
            Minimum = length;
            Maximum = length;
        }

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        public int Minimum { get; set; }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        public int Maximum { get; set; }

        /// <summary>
        /// Validate the length of the specified object value.
        /// </summary>
        /// <param name="name">Field name</param>
        /// <param name="value">Field value</param>
        /// <returns>Result</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Int32.ToString(System.String)", Justification = "Doesn't make sense here.")]
        public override string Validate(string name, object value)
        {
            // Null passes; a required value needs RequiredAttribute as well.
            if (value == null)
            {
                return null;
            }

            if (this.Minimum == int.MinValue && this.Maximum == int.MaxValue)
            {
                return null;
            }

            // Length is taken from ToString, so non-strings are measured by their text form.
            var length = value.ToString().Length;

            // min
            if (this.Minimum != int.MinValue && this.Maximum == int.MaxValue)
            {
                return length < this.Minimum ? Format.Invariant("MinLength;{0};{1}", name, this.Minimum) : null;
            }

            // max
            if (this.Maximum != int.MaxValue && this.Minimum == int.MinValue)
            {
                return length > this.Maximum ? Format.Invariant("MaxLength;{0};{1}", name, this.Maximum) : null;
            }

            // min and max
            if (length >= this.Minimum && length <= this.Maximum)
            {
                return null;
            }

            // default
            if (this.Minimum == this.Maximum)
            {
                return Format.Invariant("ExactLength;{0};{1}", name, this.Minimum);
            }

            return Format.Invariant("RequiredLength;{0};{1};{2}", name, this.Minimum, this.Maximum);
        }
    }
}
