/*
 * Contract for passing on a change notification named by a property.
 */
namespace Norlebex.General.Core.ComponentModel
{
    public interface IPropertyChangedNotificationForwarder
    {
        void ForwardNotification(string propertyName);
    }
}
