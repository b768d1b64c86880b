/*
 * Once initialized, merges the default dictionary from its parent element into its own resources.
 * Nothing is merged when the parent is not a FrameworkElement or has no dictionary, and child
 * resources are left untouched.
 */
using System;
using System.Windows;

namespace Norlebex.General.Presentation.Controls.Workarounds
{
    public class ItemsPresenterWithDefaults : System.Windows.Controls.ItemsPresenter
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Merge in the default dictionary
            var parentControl = Parent as FrameworkElement;
            if (parentControl != null)
            {
                var defaults = DefaultDictionaryHelper.GetDefaultDictionary(parentControl);
                if (defaults != null)
                    Resources.MergedDictionaries.Add(defaults);
            }
        }
    }
}
