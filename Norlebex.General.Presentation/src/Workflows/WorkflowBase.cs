/*
 * Base for workflows that run only once: a derived class must call SetAsInitialized before Run,
 * and Run then registers the instance as running, logs start, finish or failure, calls RunInternal
 * and marks the instance as used.
 */
using Norlebex.General.Core;
using Norlebex.General.Core.Logging;

using System;

namespace Norlebex.General.Presentation.Workflows
{
    public abstract class WorkflowBase<TResult>
        : IIdentifiableWorkflow<TResult>
    {
        private readonly IWorkflowRegistrationManagement _workflowRegistrationManagement;

        private bool _isInitialized = false;
        private bool _hasBeenRun = false;

        public WorkflowSourceId SourceId { get; private set; }

        protected ILogService LogService { get; private set; }

        protected WorkflowBase(ILogService logService, IWorkflowRegistrationManagement workflowRegistrationManagement)
        {
            LogService = Guard.ArgumentNotNull(logService, nameof(logService));
            _workflowRegistrationManagement = Guard.ArgumentNotNull(workflowRegistrationManagement, nameof(workflowRegistrationManagement));
        }

        /// <summary>
        /// The source id is stored before the checks in Run, so it stays set even when Run throws.
        /// </summary>
        public TResult Run(WorkflowSourceId sourceId)
        {
            SourceId = sourceId;
            return Run();
        }

        public TResult Run()
        {
            // Both checks sit outside the try, so a rejected call does not mark the instance as
            // run.
            EnsureIsInitialized();
            EnsureHasNotBeenRun();
            try
            {
                // The registration is disposed whether RunInternal returns or throws.
                using (_workflowRegistrationManagement.RegisterRunningWorkflow(this))
                {
                    LogService.Info("Workflow started");
                    try
                    {
                        TResult result = RunInternal();

                        LogService.Info("Workflow finished");
                        return result;
                    }
                    catch (Exception ex)
                    {
                        LogService.Warn("Workflow failed", ex);

                        // Rethrown with a bare throw, so the caller keeps the original stack
                        // trace.
                        throw;
                    }
                }
            }
            finally
            {
                // Set in finally, so even a failed run or a failed registration leaves the
                // instance unusable for another Run.
                _hasBeenRun = true;
            }
        }

        protected void SetAsInitialized()
        {
            if (_isInitialized) throw new InvalidOperationException("Only allowed to be called once");

            _isInitialized = true;
        }

        protected abstract TResult RunInternal();

        private void EnsureIsInitialized()
        {
            if (!_isInitialized) throw new InvalidOperationException("Workflow not yet initialized");
        }

        private void EnsureHasNotBeenRun()
        {
            if (_hasBeenRun) throw new InvalidOperationException("A workflow instance can only be run once. You need to create a new instance for each run");
        }
    }
}
