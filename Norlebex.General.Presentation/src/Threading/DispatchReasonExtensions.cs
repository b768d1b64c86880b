using System.Windows.Threading;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// Extension methods for the <see cref="DispatchReason"/> enumeration.
    /// </summary>
    public static class DispatchReasonExtensions 
    {
        /// <summary>
        /// Converts the specified <see cref="DispatchReason" /> to a <see cref="DispatcherPriority" />.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><see cref="DispatcherPriority"/></returns>
        /// <remarks>
        /// The reasons must be mapped to dispatcher priorities in the right values:
        /// More info: http://msdn.microsoft.com/en-us/library/system.windows.threading.dispatcherpriority.aspx
        /// </remarks>
        public static DispatcherPriority ToPriority(this DispatchReason reason)
        {
            // A plain cast, so each DispatchReason value must hold the numeric value of the
            // DispatcherPriority it stands for; renumbering the enum changes the priorities.
            return ((DispatcherPriority) reason);
        }
    }
}
