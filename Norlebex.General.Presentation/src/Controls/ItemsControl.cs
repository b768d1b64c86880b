/*
 * Derives from the WPF ItemsControl and adds a switch, off by default, that forces every item into
 * a generated ContentPresenter. This applies even to UIElement items that WPF would otherwise use
 * as their own container. Item changes and the LogicalChildren enumeration are routed through
 * LogicalChildrenHelper with the control's AddLogicalChild and RemoveLogicalChild.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;

namespace Norlebex.General.Presentation.Controls
{
    public class ItemsControl : System.Windows.Controls.ItemsControl
    {
        /// <summary>Identifies the <see cref="AlwaysCreateItemsContainer"/> dependency property.</summary>
        public static readonly DependencyProperty AlwaysCreateItemsContainerProperty =
            DependencyProperty.Register("AlwaysCreateItemsContainer", typeof(bool), typeof(ItemsControl),
            new FrameworkPropertyMetadata(false));

        public bool AlwaysCreateItemsContainer
        {
            get { return (bool)GetValue(AlwaysCreateItemsContainerProperty); }
            set { SetValue(AlwaysCreateItemsContainerProperty, value); }
        }

        /// <summary>
        /// Returning false makes the generator request a container from
        /// GetContainerForItemOverride. With the switch on, the two overrides together wrap each
        /// item in a ContentPresenter.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            if (AlwaysCreateItemsContainer)
                return false;

            return base.IsItemItsOwnContainerOverride(item);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            if (AlwaysCreateItemsContainer)
                return new System.Windows.Controls.ContentPresenter();

            return base.GetContainerForItemOverride();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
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
