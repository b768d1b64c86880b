/*
 * Exposes a configuration collection of LogWriterAssignmentElement entries with typed indexing,
 * adding and enumeration over the base ConfigurationElementCollection storage.
 */
using System;
using System.Collections.Generic;
using Norlebex.General.Core.Collections;
using System.Configuration;

namespace Norlebex.General.Logging.Config.LogWriterSets
{
    public class LogWriterAssignmentElementCollection : ConfigurationElementCollection, IEnumerable<LogWriterAssignmentElement>
    {
        public LogWriterAssignmentElement this[int index]
        {
            get
            {
                return (LogWriterAssignmentElement)BaseGet(index);
            }
            set
            {
                // Removing any element already at the index first makes the set a replacement;
                // otherwise the new element would be inserted and later ones would shift down.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new LogWriterAssignmentElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            if (element is LogWriterAssignmentElement)
            {
                // The element itself is its key, so entries need no separate key attribute.
                return element;
            }

            throw new ArgumentException("The specified element is not of expected type");
        }

        public void Add(LogWriterAssignmentElement element)
        {
            this.BaseAdd(element);
        }

        IEnumerator<LogWriterAssignmentElement> IEnumerable<LogWriterAssignmentElement>.GetEnumerator()
        {
            // Hands the base non-generic enumerator to GenericEnumerator to satisfy the typed
            // IEnumerable interface.
            return new GenericEnumerator<LogWriterAssignmentElement>(GetEnumerator());
        }
    }
}
