/*
 * Resolves an item to a FrameworkElementContainer, which is either the item itself or the Content
 * of a UserControl that wraps one. The plain enumerable and the change-notifying view both return
 * that same container, or null when neither case matches.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace Norlebex.General.Presentation.Composite
{
    public class FrameworkElementContainerItemsProvider : IItemsProvider
    {
        public IEnumerable GetItems(object item)
        {
            return GetContainerForItem(item);
        }

        public INotifyCollectionChanged GetAsNotifyCollection(object item)
        {
            return GetContainerForItem(item);
        }

        /// <summary>
        /// The direct cast is tried before the UserControl case. A UserControl whose Content is
        /// anything else yields null rather than throwing.
        /// </summary>
        private static FrameworkElementContainer GetContainerForItem(object item)
        {
            // check first for a match
            var myContainer = item as FrameworkElementContainer;
            if (myContainer == null)
            {
                // second hope, it's a usercontrol which wraps a container
                var userControl = item as UserControl;
                if (userControl != null)
                {
                    myContainer = userControl.Content as FrameworkElementContainer;
                }
            }
            return myContainer;
        }
    }
}
