/*
 * Once initialized, merges the default dictionary found on its parent element into its own
 * resources. When the content is a FrameworkElement, the dictionary is merged into the content's
 * resources as well.
 */
using System;
using System.Windows;

namespace Norlebex.General.Presentation.Controls.Workarounds
{
    public class ContentPresenterWithDefaults : System.Windows.Controls.ContentPresenter
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Merge in the default dictionary
            var parentControl = Parent as FrameworkElement;
            // Nothing is merged when the parent is not a FrameworkElement or carries no default
            // dictionary.
            if (parentControl != null)
            {
                var defaults = DefaultDictionaryHelper.GetDefaultDictionary(parentControl);
                if (defaults != null)
                {
                    Resources.MergedDictionaries.Add(defaults);

                    // does the content presented need a reference to it too - ANSWER: Yes
                    var content = Content as FrameworkElement;
                    if (content != null)
                    {
                        content.Resources.MergedDictionaries.Add(defaults);
                    }
                }
            }
        }
    }
}
