using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Norlebex.General.Presentation.TemplateSelectors
{
    /// <summary>
    /// A DataTemplateSelector that allows a developer to create arbitrary conditions for instantiating different
    /// <see cref="DataTemplate"/>s. Conditions are evaluated in the order that they are defined with the first
    /// matching condition resulting in the chosen template to be instantiated at runtime. If no match is found then the
    /// <see cref="DefaultDataTemplate"/> (if specified) is instantiated. For example:
    /// 
    /// <code>
    /// <TemplateHelpers:ConditionalDataTemplateSelector.DefaultDataTemplate>
    ///     <!--Appears when item==null-->
    ///     <DataTemplate>
    ///         <TextBlock Text="{Static templateSelector:DefaultDataTemplateSelectorExample.ItemIsNullTextBlockText}"/>
    ///     </DataTemplate>
    /// </TemplateHelpers:ConditionalDataTemplateSelector.DefaultDataTemplate>
    /// <TemplateHelpers:ConditionalDataTemplateSelector.Conditions>
    ///     <!--Appears when item!=null and item.GetType()==typeof(int)-->
    ///     <TemplateHelpers:IsOfTypeCondition Type="x:int">
    ///         <DataTemplate>
    ///             <TextBlock Text="{Static templateSelector:DefaultDataTemplateSelectorExample.ItemIsOfTypeIntTextBlockText}"/>
    ///         </DataTemplate>
    ///     </TemplateHelpers:IsOfTypeCondition>
    ///     <!--Appears when item!=null and item is int-->
    ///     <TemplateHelpers:IsTypeCondition Type="x:int">
    ///         <DataTemplate>
    ///             <TextBlock Text="{Static templateSelector:DefaultDataTemplateSelectorExample.ItemIsTypeIntTextBlockText}"/>
    ///         </DataTemplate>
    ///     </TemplateHelpers:IsTypeCondition>
    ///     <!--Appears when item!=null and item.Length>0-->
    ///     <TemplateHelpers:InlineCondition MatchFunction="{Templatesselector:IsCharListNonEmpty}">
    ///         <DataTemplate>
    ///             <TextBlock Text="{Static templateSelector:DefaultDataTemplateSelectorExample.ItemIsCharListNonEmpty}"/>
    ///         </DataTemplate>
    ///     </TemplateHelpers:InlineCondition>
    ///     <!--Always appears if none of the above conditions match-->
    ///     <TemplateHelpers:InlineCondition MatchFunction="{TemplateSelector:TruePredicate}">
    ///         <DataTemplate>
    ///             <TextBlock Text="{Static templateSelector: DefaultDataTemplateSelectorExample.ItemIsCatchAllMatchTextBlockText}
    ///             "/>
    ///         </DataTemplate>
    ///     </TemplateHelpers:InlineCondition>
    /// </TemplateHelpers:ConditionalDataTemplateSelector.Conditions>
    /// </code>
    /// </summary>
    [ContentProperty("Conditions")]
    public class ConditionalDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The selector only ever reads this collection; it is exposed so that XAML can add
        /// conditions as content.
        /// </summary>
        private readonly ObservableCollection<TemplateSelectionConditionBase> _conditions =
            new ObservableCollection<TemplateSelectionConditionBase>();

        /// <summary>
        /// The DataTemplate instantiated if no Condition instances return true for the specified item.
        /// </summary>
        public DataTemplate DefaultDataTemplate { get; set; }

        /// <summary>
        /// The collection of Condition instances that are tested for each item (in the order in which they have been added.
        /// </summary>
        public ObservableCollection<TemplateSelectionConditionBase> Conditions
        {
            get { return _conditions; }
        }

        /// <summary>
        /// Determines the DataTemplate that will be used to generate the visual tree for the specified item. 
        /// Conditions are evaluated in the order in which they have been defined. The first matching condition resulting in
        /// the instantiation of the matching DataTemplate that is returned. If no Conditions match then the
        /// DefaultDataTemplate is returned.
        /// </summary>
        /// <param name="item">the object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>Returns a DataTemplate or null. The default value is null.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item never reaches the conditions, so no condition has to handle null.
            if (item == null)
            {
                //return a DataTemplate appropriate when item==null. Return null if none was supplied.
                return DefaultDataTemplate;
            }

            //Test the item against each TemplateSelectionCondition in the order in which it was configured.
            foreach (TemplateSelectionConditionBase condition in _conditions)
            {
                //ignore conditions that have not been configured
                if (condition.IsConditionConfigured == false)
                    continue;

                //test this item against the condition
                if (condition.IsMatch(item))
                {
                    // The first match wins, so a catch-all condition placed early hides every
                    // condition after it. The result can be null if the matching condition has no
                    // template.
                    return condition.DataTemplate;
                }
            }

            //no template selection predicate has matched the provided item: return the default template
            return DefaultDataTemplate;
        }
    }
}
