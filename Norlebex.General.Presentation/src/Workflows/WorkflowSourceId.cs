/*
 * Issues unique workflow source ids; the private constructor makes Register the only way to create
 * one.
 */
using System.Threading;

namespace Norlebex.General.Presentation.Workflows
{
    public sealed class WorkflowSourceId : UniqueId<WorkflowSourceId>
    {
        private static int _internalIdGenerator = 0;

        private WorkflowSourceId(int internalId)
            : base(internalId)
        {
        }

        public static WorkflowSourceId Register()
        {
            // Interlocked.Increment keeps ids distinct across threads; the first id is 1.
            return new WorkflowSourceId(Interlocked.Increment(ref _internalIdGenerator));
        }
    }
}
