/*
 * Gives converters a choice between OR and AND combination, set at construction and changeable
 * later through LogicalOperation.
 */
namespace Norlebex.General.Presentation.ValueConverters
{
    public abstract class LogicalOperatorValueConverterBase : ValueConverterMarkupExtensionBase
    {
        public enum LogicalOperationType
        {
            LogicalOr,
            LogicalAnd
        }
        protected LogicalOperatorValueConverterBase(LogicalOperationType logicalOperation)
        {
            LogicalOperation = logicalOperation;
        }

        public LogicalOperationType LogicalOperation { get; set; }
    }
}
