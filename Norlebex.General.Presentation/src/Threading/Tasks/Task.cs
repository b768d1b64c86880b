/*
 * Tracks the progress, state and timing of one named unit of work so that presentation code can
 * bind to it. The working code reports progress through a base percentage, optionally refined by a
 * StepUpdate that InitializeSteps creates once, and ends with Finish. RequestCancel may come from
 * another thread; if the working thread opted in through AbortOnCancelRequest, it also aborts that
 * thread. A private lock guards the state fields, and PropertyChanged is raised outside that lock.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Norlebex.General.Core;


namespace Norlebex.General.Presentation.Threading.Tasks
{
    public class Task : IInternalTaskUpdate
    {
        private readonly string _name;

        /// <summary>
        /// Taken when the object is constructed, so ExecutionTime counts from creation rather than
        /// from any later start of work.
        /// </summary>
        private readonly DateTime _startTime = DateTime.Now;

        private readonly object _syncObject = new object();

        private StepUpdate _stepUpdate;

        /// <summary>
        /// Volatile so State and unlocked reads see current values; every write still happens under
        /// _syncObject.
        /// </summary>
        private volatile TaskState _taskState;

        /// <summary>
        /// Base fraction; once steps exist, step progress fills only the part above it.
        /// </summary>
        private double _startPercentage;

        /// <summary>
        /// Null means a cancel request only changes State and leaves the working thread running.
        /// </summary>
        private Thread _threadToCancel;

        private DateTime _endTime = DateTime.MinValue;

        private volatile object _currentInfo = string.Empty;

        public Task(string name)
        {
            Guard.ArgumentNotNull(name, "name");

            _name = name;
        }


        public string Name
        {
            get
            {
                return _name;
            }
        }


        public TaskState State
        {
            get { return _taskState; }
        }


        public object CurrentInfo
        {
            get { return _currentInfo; }
        }


        public double PercentageFinished
        {
            get
            {
                lock (_syncObject)
                {
                    // Finished reports 1 regardless of the base value or step progress.
                    if (_taskState == TaskState.Finished)
                    {
                        return 1d;
                    }

                    if (_stepUpdate == null)
                    {
                        return _startPercentage;
                    }

                    // Example: a base of 0.2 with step progress 0.5 gives 0.2 + 0.5 × 0.8 = 0.6.
                    var availablePercentage = 1d - _startPercentage;

                    return _startPercentage + _stepUpdate.PercentageFinished * availablePercentage;
                }
            }
        }


        public TimeSpan ExecutionTime
        {
            get
            {
                lock (_syncObject)
                {
                    // While running or cancelling, time is measured up to now; otherwise _endTime
                    // is used, which stays DateTime.MinValue until Finish sets it.
                    if (_taskState == TaskState.Running || _taskState == TaskState.CancelRequested)
                    {
                        return DateTime.Now - _startTime;
                    }

                    return _endTime - _startTime;
                }
            }
        }

        
        public void RequestCancel()
        {
            lock (_syncObject)
            {
                // Only a running task can be cancelled; a repeated request keeps CancelRequested
                // and retries the abort.
                if (_taskState != TaskState.Running && _taskState != TaskState.CancelRequested)
                {
                    return;
                }

                _taskState = TaskState.CancelRequested;
             
                AbortThreadIfAllowed();
            }
                        
            // Raised after the lock is released, so handlers never run while _syncObject is held.
            PropertyChanged.Notify(this);
        }


        public event PropertyChangedEventHandler PropertyChanged;


        public void UpdateCurrentInfo(object currentInfo)
        {
            // No lock here; the volatile field makes the new value visible to readers on other
            // threads.
            _currentInfo = currentInfo;
            PropertyChanged.Notify(this, "CurrentInfo");
        }


        public IStepUpdate InitializeSteps(int stepCount)
        {
            lock (_syncObject)
            {
                // A task allows one step set, and a second call throws rather than replacing it.
                if (_stepUpdate != null)
                {
                    throw new InvalidOperationException("Steps already initialized");
                }

                _stepUpdate = new StepUpdate(this, stepCount);

                return _stepUpdate;
            }
        }


        public void SetStartPercentage(double startPercentage)
        {
            // 1 is rejected so that step progress still has room above the base; the check runs
            // before any state is touched.
            if (startPercentage < 0.0 || startPercentage >= 1.0)
            {
                throw new InvalidOperationException(Format.Invariant("StartPercentage of {0} not allowed. Must be >= 0 and < 1", startPercentage));
            }

            lock (_syncObject)
            {
                // An unchanged value returns early, so no notification is raised.
                if (startPercentage == _startPercentage)
                {
                    return;
                }

                _startPercentage = startPercentage;
            }

            PropertyChanged.Notify(this);
        }


        /// <summary>
        /// Writes the same base value as SetStartPercentage but also accepts 1; without steps this
        /// becomes PercentageFinished directly.
        /// </summary>
        public void SetPercentage(double percentage)
        {
            if (percentage < 0.0 || percentage > 1.0)
            {
                throw new InvalidOperationException(Format.Invariant("Percentage of {0} not allowed. Must be >= 0 and <= 1", percentage));
            }

            lock (_syncObject)
            {
                if (percentage == _startPercentage)
                {
                    return;
                }

                _startPercentage = percentage;
            }

            PropertyChanged.Notify(this);
        }


        public bool AbortOnCancelRequest
        {
            get
            {
                lock (_syncObject)
                {
                    return _threadToCancel != null;
                }
            }
            set
            {
                lock (_syncObject)
                {
                    // Stores the calling thread, so this must be set from the thread doing the
                    // work.
                    _threadToCancel = value ? Thread.CurrentThread : null;

                    // If a cancel already arrived, setting true aborts the calling thread right
                    // here.
                    if (State == TaskState.CancelRequested)
                    {
                        AbortThreadIfAllowed();
                    }
                }
            }
        }


        public void RaisePercentageFinishedChanged()
        {
            PropertyChanged.Notify(this, "PercentageFinished");
        }


        public void Finish()
        {
            lock (_syncObject)
            {
                _endTime = DateTime.Now;

                // PercentageFinished is read while the state is not yet Finished (the same thread
                // may re-enter the lock), so steps short of 1 give NotCompleted; without steps the
                // task always ends as Finished.
                if (_stepUpdate != null && PercentageFinished != 1.0)
                {
                    _taskState = TaskState.NotCompleted;
                }
                else
                {
                    _taskState = TaskState.Finished;
                }
            }

            PropertyChanged.Notify(this);
        }


        private void AbortThreadIfAllowed()
        {
            if (_threadToCancel == null)
            {
                return;
            }

            // Skips a dead thread and one already marked AbortRequested, so repeated cancel
            // requests do not call Abort again.
            if (_threadToCancel.IsAlive && _threadToCancel.ThreadState != ThreadState.AbortRequested)
            {
                _threadToCancel.Abort();
            }
        }
    }
}
