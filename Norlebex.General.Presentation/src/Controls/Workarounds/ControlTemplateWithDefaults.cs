/*
 * A ControlTemplate that merges its templated parent's default dictionary into the template's
 * resources when WPF validates that parent. The per-template flag limits the merge to a single
 * time.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.General.Presentation.Controls.Workarounds
{
    public class ControlTemplateWithDefaults : ControlTemplate
    {
        private bool _isDefaultDictionaryMerged;

        protected override void ValidateTemplatedParent(FrameworkElement templatedParent)
        {
            base.ValidateTemplatedParent(templatedParent);
            DefaultDictionaryHelper.OnValidateTemplatedParent(templatedParent, this, ref _isDefaultDictionaryMerged);
        }
    }
}
