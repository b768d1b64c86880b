/*
 * A DataTemplate that merges its templated parent's default dictionary into the template's
 * resources on validation. A flag keeps this to at most once per template.
 */
using System.Windows;

namespace Norlebex.General.Presentation.Controls.Workarounds
{
    public class DataTemplateWithDefaults
        : DataTemplate
    {
        private bool _isDefaultDictionaryMerged;

        protected override void ValidateTemplatedParent(FrameworkElement templatedParent)
        {
            base.ValidateTemplatedParent(templatedParent);
            DefaultDictionaryHelper.OnValidateTemplatedParent(templatedParent, this, ref _isDefaultDictionaryMerged);
        }
    }
}
