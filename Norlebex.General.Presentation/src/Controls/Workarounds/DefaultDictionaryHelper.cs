/*
 * Defines an inherited attached property that holds a default resource dictionary, and merges that
 * dictionary into templates. Because the property inherits, every element below one that sets it
 * reads the same dictionary.
 */
using System.Windows;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Controls.Workarounds
{
    public class DefaultDictionaryHelper
    {
        public static readonly DependencyProperty DefaultDictionaryProperty =
            DependencyProperty.RegisterAttached("DefaultDictionary", typeof(ResourceDictionary), typeof(DefaultDictionaryHelper),
                                                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));


        public static void SetDefaultDictionary(FrameworkElement element, ResourceDictionary value)
        {
            element.SetValue(DefaultDictionaryProperty, value);
        }

        public static ResourceDictionary GetDefaultDictionary(FrameworkElement element)
        {
            return (ResourceDictionary)element.GetValue(DefaultDictionaryProperty);
        }

        /// <summary>
        /// Returns early when this template has already merged or there is no parent. The flag
        /// stays false while no dictionary is found, so a later parent that has one can still
        /// supply it. The first parent with a dictionary then serves all later uses of the
        /// template.
        /// </summary>
        internal static void OnValidateTemplatedParent(FrameworkElement templatedParent, FrameworkTemplate template, ref bool isDefaultDictionaryMerged)
        {
            Guard.ArgumentNotNull(template, nameof(template));

            if (isDefaultDictionaryMerged || (templatedParent == null))
            {
                return;
            }

            var defaults = GetDefaultDictionary(templatedParent);
            if (defaults != null)
            {
                template.Resources.MergedDictionaries.Add(defaults);
                isDefaultDictionaryMerged = true;
            }
        }
    }
}
