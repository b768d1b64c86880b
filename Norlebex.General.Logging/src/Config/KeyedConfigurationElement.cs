using System.Collections.Generic;
using System.Configuration;

namespace Norlebex.General.Logging.Config
{
    public abstract class KeyedConfigurationElement : ConfigurationElement
    {
        /// <summary>
        /// Serves as the collection key, so it must be distinct among the elements of one
        /// collection.
        /// </summary>
        public abstract object Key { get; }
    }

    /// <summary>
    /// Elements in the order of the file, keyed by <see cref="KeyedConfigurationElement.Key"/>.
    /// </summary>
    public class KeyedConfigurationElementCollection<T> : ConfigurationElementCollection, IEnumerable<T>
        where T : KeyedConfigurationElement, new()
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new T();
        }

        /// <summary>
        /// The key comes from the element itself, so each element type picks its own key property.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((T)element).Key;
        }

        /// <summary>
        /// The base enumerator yields ConfigurationElement; casting each one to T lets LINQ work on
        /// the collection.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            foreach (T element in this)
            {
                yield return element;
            }
        }
    }
}
