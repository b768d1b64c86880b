/*
 * Contract for rewriting a log category name before it is used.
 */
namespace Norlebex.General.Logging.Infrastructure
{
    public interface ICategoryNameAdjuster
    {
        string AdjustCategoryName(string categoryName);
    }
}
