/*
 * Event data that carries one region name, set at construction and also returned by ToString.
 */
using System;

namespace Norlebex.General.Presentation.Composite {
    public class RegionNameEventArgs : EventArgs {
        public RegionNameEventArgs(string regionName) {
            RegionName = regionName;
        }

        public string RegionName { get; private set; }

        public override string ToString() {
            return RegionName;
        }
    }
}
