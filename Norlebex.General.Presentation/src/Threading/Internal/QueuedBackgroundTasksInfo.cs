/*
 * Exposes the queued and running background tasks as read-only observable collections, both fixed
 * at construction and checked for null, alongside a maximum parallel task count that starts at 1
 * and changes only through Update, which raises PropertyChanged for that property.
 */
using System.ComponentModel;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Collections;


namespace Norlebex.General.Presentation.Threading.Internal
{
    internal sealed class QueuedBackgroundTasksInfo : IQueuedBackgroundTasksInfo
    {
        #region Constant Fields

        /// <summary>
        /// Value reported by MaxParallelBackgroundTasksCount until the first Update call.
        /// </summary>
        private const int InitialMaxParallelBackgroundTasksCount = 1;

        #endregion

        #region Fields

        private int _maxParallelBackgroundTasksCount = InitialMaxParallelBackgroundTasksCount;

        #endregion

        #region Constructors

        internal QueuedBackgroundTasksInfo(IReadOnlyObservableCollection<IQueuedBackgroundTask> queuedTasks, IReadOnlyObservableCollection<IQueuedBackgroundTask> runningTasks)
        {
            // Guard.ArgumentNotNull's return value is stored, so each collection is set once here
            // and only read afterwards.
            QueuedTasks = Guard.ArgumentNotNull(queuedTasks, "queuedTasks");
            RunningTasks = Guard.ArgumentNotNull(runningTasks, "runningTasks");
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Delegates to ChangeAndNotify with the backing field and the
        /// MaxParallelBackgroundTasksCount name, and returns that helper's bool unchanged; no range
        /// check is made, so zero or negative counts pass through.
        /// </summary>
        public bool Update(int maxParallelBackgroundTasksCount)
        {
            return PropertyChanged.ChangeAndNotify(ref _maxParallelBackgroundTasksCount, maxParallelBackgroundTasksCount, this, QueuedBackgroundTasksInfoPropertyNames.MaxParallelBackgroundTasksCount);
        }

        #endregion

        #region Properties

        public int MaxParallelBackgroundTasksCount
        {
            get { return _maxParallelBackgroundTasksCount; }
        }


        public IReadOnlyObservableCollection<IQueuedBackgroundTask> QueuedTasks
        {
            get;
            private set;
        }


        public IReadOnlyObservableCollection<IQueuedBackgroundTask> RunningTasks
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Raised only from Update, since the two collection properties never change after
        /// construction.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
