/*
 * Gives converters a shared Invert switch that flips their boolean outcome.
 */
namespace Norlebex.General.Presentation.ValueConverters
{
    public abstract class InvertibleValueConverterBase : ValueConverterMarkupExtensionBase
    {
        public bool Invert { get; set; }
    }
}
