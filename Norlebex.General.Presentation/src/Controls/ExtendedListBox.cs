/*
 * Extends ListBox with three dependency properties: an orientation that defaults to vertical, an
 * arbitrary value, and a drawing. It also gets its own default style key. Every change to the
 * items is passed to LogicalChildrenHelper together with AddLogicalChild and RemoveLogicalChild.
 * The same helper composes the LogicalChildren enumeration from the base enumeration.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norlebex.General.Presentation.Controls
{
    public class ExtendedListBox : ListBox
    {
        public static readonly DependencyProperty OrientationProperty;
        public static readonly DependencyProperty Value1Property;
        public static readonly DependencyProperty Image1Property;

        static ExtendedListBox()
        {
            OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ExtendedListBox), new PropertyMetadata(Orientation.Vertical));
            Value1Property = DependencyProperty.Register("Value1", typeof(object), typeof(ExtendedListBox), new FrameworkPropertyMetadata(null));
            Image1Property = DependencyProperty.Register("Image1", typeof(Drawing), typeof(ExtendedListBox), new FrameworkPropertyMetadata(null));

            // With this override, WPF looks up a theme style keyed by ExtendedListBox instead of
            // using the ListBox style. A style for this type must therefore exist in the theme
            // resources, or the control has no template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExtendedListBox),
                new FrameworkPropertyMetadata(typeof(ExtendedListBox)));
        }

        public Orientation Orientation
        {
            get { return (Orientation) GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public object Value1
        {
            get { return GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        public Drawing Image1
        {
            get { return (Drawing) GetValue(Image1Property); }
            set { SetValue(Image1Property, value); }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // The base call runs first, so the items collection is already updated before the
            // logical children are adjusted.
            base.OnItemsChanged(e);
            LogicalChildrenHelper.AddOrRemoveLogicalChildren(this, e, AddLogicalChild, RemoveLogicalChild);
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                return LogicalChildrenHelper.GetLogicalChildren(this, base.LogicalChildren);
            }
        }
    }
}
