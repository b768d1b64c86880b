using System.ComponentModel;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Threading.Tasks
{
    /// <summary>
    /// Describes a step update for a task.
    /// </summary>
    internal sealed class StepUpdate : IInternalTaskUpdate, IStepUpdate
    {
        /// <summary>
        /// Step counts apply only to this level. Overall progress comes from PercentageFinished,
        /// and notifications and other state go to the root through _parent.
        /// </summary>
        private readonly int _stepCount;
        private int _currentStep;
        private readonly IInternalTaskUpdate _parent;
        private readonly StepUpdate[] _subStepUpdates;

        internal StepUpdate(IInternalTaskUpdate parentTask, int stepCount)
        {
            Guard.ArgumentNotNull(parentTask, "parentTask");
            // Zero steps is allowed; a level with no steps reports itself as 100 percent finished.
            if (stepCount < 0) 
                throw new System.ArgumentOutOfRangeException(Format.Invariant("Step count {0} not allowed", stepCount));

            _stepCount = stepCount;
            _parent = parentTask;
            // At most one sub-step can exist per step, kept at the index of the step it refines.
            _subStepUpdates = new StepUpdate[stepCount];
        }

        #region Public

        public void StepHasBeenPerformed()
        {
            lock (_syncObject)
            {
                int increasedCurrentStep = _currentStep + 1;
                // Going past _stepCount is rejected, but reaching exactly _stepCount is allowed
                // and means all steps are done.
                if (increasedCurrentStep > _stepCount)
                    throw new System.InvalidOperationException(Format.Invariant(
                        "Max step count has been specified with {0}. Current step cannot be increased to {1}.", _stepCount,
                        increasedCurrentStep));

                _currentStep = increasedCurrentStep;
            }
            // The event is raised outside the lock so that handlers reading PercentageFinished do
            // not run while this lock is held.
            RaisePercentageFinishedChanged();
        }

        public void SetProgress(int stepCount)
        {
            lock (_syncObject)
            {
                // Only the upper bound is checked, so a negative value or a step lower than the
                // current one is accepted here.
                if (stepCount > _stepCount)
                    throw new System.InvalidOperationException(Format.Invariant(
                        "Max step count has been specified with {0}. Current step cannot be increased to {1}.", _stepCount,
                        stepCount));

                // Progress can jump over steps this way; sub-steps created for skipped steps no
                // longer count.
                _currentStep = stepCount;
            }
            RaisePercentageFinishedChanged();
        }

        public void UpdateCurrentInfo(object currentInfo)
        {
            _parent.UpdateCurrentInfo(currentInfo);
        }

        public void SetStartPercentage(double startPercentage)
        {
            _parent.SetStartPercentage(startPercentage);
        }

        public void SetPercentage(double percentage)
        {
            _parent.SetPercentage(percentage);
        }

        public bool AbortOnCancelRequest
        {
            get { return _parent.AbortOnCancelRequest; }
            set { _parent.AbortOnCancelRequest = value; }
        }

        /// <summary>
        /// Initializes the sub steps for current step with the specified step count.
        /// </summary>
        /// <param name="stepCount">The sub step count.</param>
        /// <returns>The sub step update.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// If one tries to call this method if all steps have been fulfilled.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">If one tires to call this method and sub steps have already been initialized for the current step.</exception>
        public IStepUpdate InitializeSteps(int stepCount)
        {
            lock (_syncObject)
            {
                // A sub-step is tied to the step that is currently running, so none can be created
                // once every step has finished.
                if (_currentStep >= _stepCount)
                    throw new System.InvalidOperationException("No sub steps can be created if all steps have been performed");

                if (_subStepUpdates[_currentStep] != null)
                    throw new System.InvalidOperationException("Sub Step already initialized");

                // The new sub-step gets this level as its parent, so its notifications travel up
                // through every level to the root task.
                var subStepUpdate = new StepUpdate(this, stepCount);

                _subStepUpdates[_currentStep] = subStepUpdate;

                return subStepUpdate;
            }
        }

        #endregion

        #region ITaskUpdate Interface

        /// <summary>
        /// Raises the percentage finished changed.
        /// </summary>
        public void RaisePercentageFinishedChanged()
        {
            _parent.RaisePercentageFinishedChanged();
        }

        #endregion
        #region ITask Interface

        public string Name
        {
            get { return _parent.Name; }
        }

        public TaskState State
        {
            get { return _parent.State; }
        }

        public object CurrentInfo
        {
            get { return _parent.CurrentInfo; }
        }

        public double PercentageFinished
        {
            get
            {
                lock (_syncObject)
                {
                // For example, with 4 steps, 1 of them done, and a sub-step at 0.5, the result is
                // 0.25 + 0.25 * 0.5 = 0.375.
                if (_stepCount > 0)
                {
                    // calculate the percentage for a single step
                    double percentageForSingleStep = (1 / (double) _stepCount);

                    // calculate the overall percentage under count for already passed steps; dividing
                    // gives exactly 1 once all steps are done, where 49 * (1 / 49d) falls short of it
                    double percentageFinished = _currentStep / (double) _stepCount;

                    // get the sub step
                    if (_currentStep < _stepCount)
                    {
                        // The lock on the sub-step is taken while this level's lock is held,
                        // always from the parent down to the child, so the order of lock
                        // acquisition cannot be reversed.
                        var subStep = _subStepUpdates[_currentStep];
                        // if available add the sub percentage
                        if (subStep != null)
                            percentageFinished += percentageForSingleStep * subStep.PercentageFinished;
                    }

                    return percentageFinished;
                }

                // without any steps the update counts as completely finished
                return 1;
                }
            }
        }

        public System.TimeSpan ExecutionTime
        {
            get { return _parent.ExecutionTime; }
        }

        public void RequestCancel()
        {
            _parent.RequestCancel();
        }
        #endregion
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Subscribers are attached to the root task, so a handler added through any level gets
        /// every change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _parent.PropertyChanged += value; }
            remove { _parent.PropertyChanged -= value; }
        }
        #endregion

        /// <summary>
        /// This guards _currentStep and _subStepUpdates together, so the percentage is computed
        /// from one consistent state.
        /// </summary>
        readonly object _syncObject = new object();
    }
}
