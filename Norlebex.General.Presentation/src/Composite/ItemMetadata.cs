using System;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// A view in a region, with its name and whether it is active; changes raise MetadataChanged.
    /// </summary>
    public class ItemMetadata
    {
        private string _name;
        private bool _isActive;

        public ItemMetadata(object item)
        {
            Item = item;
        }

        public object Item { get; }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                MetadataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                MetadataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler MetadataChanged;
    }
}
