/*
 * Base attribute for property validators; ValidationManager finds them through IValidator and
 * treats a null or empty Validate result as valid.
 */
namespace Norlebex.General.Presentation.Validation
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Usage", "CA1813:AvoidUnsealedAttributes", Justification = "May be inherited by others.")]
    public abstract class ValidatorBase : Attribute, IValidator
    {
        public abstract string Validate(string name, object value);
    }
}
