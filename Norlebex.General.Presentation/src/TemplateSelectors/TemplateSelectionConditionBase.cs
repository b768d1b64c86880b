using System.Windows;

namespace Norlebex.General.Presentation.TemplateSelectors
{
    /// <summary>
    /// A condition of <see cref="ConditionalDataTemplateSelector"/>: the template it gives for the items it matches.
    /// </summary>
    public abstract class TemplateSelectionConditionBase : DependencyObject
    {
        public DataTemplate DataTemplate { get; set; }

        /// <summary>
        /// False while the condition lacks what it needs to match; the selector then skips it.
        /// </summary>
        public virtual bool IsConditionConfigured => DataTemplate != null;

        public abstract bool IsMatch(object item);
    }
}
