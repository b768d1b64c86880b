using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Norlebex.General.Core
{
    /// <summary>
    /// Raises events; a handler that is null (no subscriber) is skipped.
    /// </summary>
    public static class EventHandlerExtensions
    {
        public static void Notify(this EventHandler handler, object sender, EventArgs e)
        {
            handler?.Invoke(sender, e);
        }

        public static void Notify<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e)
        {
            handler?.Invoke(sender, e);
        }

        /// <summary>
        /// Raises PropertyChanged for the named property, or for all properties when no name is given.
        /// </summary>
        public static void Notify(this PropertyChangedEventHandler handler, object sender, string propertyName = null)
        {
            handler?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the field and raises PropertyChanged if the value differs; returns whether it did.
        /// </summary>
        public static bool ChangeAndNotify<TValue>(this PropertyChangedEventHandler handler, ref TValue field, TValue value, object sender, string propertyName)
        {
            if (Equals(field, value))
            {
                return false;
            }
            field = value;
            handler.Notify(sender, propertyName);
            return true;
        }

        public static bool ChangeAndNotify<TSender, TValue>(this PropertyChangedEventHandler handler, ref TValue field, TValue value, TSender sender, Expression<Func<TSender, TValue>> property)
        {
            return handler.ChangeAndNotify(ref field, value, sender, ((MemberExpression)property.Body).Member.Name);
        }
    }
}
