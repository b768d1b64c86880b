using System.Collections.Generic;
using System.Windows;

namespace Norlebex.General.Presentation.Controls.Workarounds
{
    /// <summary>
    /// Resource dictionary that loads each source only once per process and merges the cached
    /// instance on later uses.
    /// </summary>
    public class SharedResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// Local member of the source uri
        /// </summary>
        private System.Uri _sourceUri;

        /// <summary>
        /// Gets or sets the uniform resource identifier (URI) to load resources from.
        /// </summary>
        public new System.Uri Source
        {
            get => _sourceUri;
            // The first dictionary given a source loads it and becomes the cache entry; every
            // later one only merges that entry. A null value makes the dictionary lookup throw.
            set
            {
                // If this component have been loaded in the past
                _sourceUri = value;
                if (!SharedDictionaries.ContainsKey(value))
                {
                    // Load the component from the current Uri value
                    base.Source = value;

                    // Add it to the cache for future use
                    SharedDictionaries.Add(value, this);
                }
                else
                {
                    MergedDictionaries.Add(SharedDictionaries[value]);
                }
            }
        }

        /// <summary>
        /// Static and never cleared, so cached dictionaries live for the whole process and are
        /// shared across all users of the same source.
        /// </summary>
        public static Dictionary<System.Uri, ResourceDictionary> SharedDictionaries =
            new Dictionary<System.Uri, ResourceDictionary>();
    }
}
