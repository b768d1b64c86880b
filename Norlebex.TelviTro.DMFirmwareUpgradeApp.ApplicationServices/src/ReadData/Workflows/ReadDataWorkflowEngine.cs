/*
 * Abstract state-machine engine behind the read-data wizard, which is also the IEngineContext that
 * every stage works on. It builds one stage object per EngineStage value from the factory. On each
 * step it runs the stage for CurrentStage with itself as context, and the stages store the device,
 * device data and failure reason back into it. UI commands become user actions through
 * SetUserAction, and Continue asks the current stage whether it may proceed. Subclasses supply the
 * mode and run the engine.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Norlebex.General.Core;
using Norlebex.General.Core.Logging;
using Norlebex.General.Presentation.Commands;
using Norlebex.General.Presentation.Workflows;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common.Workflows;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Dm;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Tools;
using Norlebex.Chinook.UiFramework.Workflows;
using Norlebex.Chinook.UiFramework.Workflows.Wizards;
using Norlebex.TelviTro.Platform.Tasks.Device;
using Norlebex.TelviTro.Platform.UiFramework.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
    public abstract class ReadDataWorkflowEngine :
            StateMachineWorkflowEngineBase<ReadDataWorkflowResult, EngineStage, UserAction>, IReadDataWizard, IEngineContext
    {
        /// <summary>
        /// Stages handed to the base as major steps; GetMajorStageForStage folds the edit-user
        /// stages into DisplayData.
        /// </summary>
        private static readonly EngineStage[] MajorStages =
        {
            EngineStage.PrepareWorkflow, EngineStage.DisplayData
        };

        private readonly Command _continueCommand;
        private readonly Command _cancelCommand;
        private readonly Command _cancelDetectionCommand;
        private readonly Command _editUserCommand;
        private readonly Command _refillLicenseCommand;
        private readonly IToolsService _toolsService;
        /// <summary>
        /// One stage instance per EngineStage value, built once in the constructor, so the same
        /// instance is reused each time the machine returns to that stage.
        /// </summary>
        private readonly Dictionary<EngineStage, IEngineStage> _stages;
        private readonly DeviceDataInfo _deviceData;
        private readonly DetectInfo _detectInfo;
        private readonly FailureInfo _failureInfo;
        private readonly IDeviceFirmwareService _deviceFirmwareService;

        private readonly IRefillLicenseProgressInfo _refillLicenseProgressInfo;
        /// <summary>
        /// Set by the detect stages through IEngineContext.Device and read by the reading stage.
        /// </summary>
        private IDevice _device;

        protected ReadDataWorkflowEngine(ILogService logService, IWorkflowWithBackgroundTaskContext engineContext,
            IStageFactory stageFactory, IToolsService toolsService, IDeviceFirmwareService deviceFirmwareService)
                : base(logService, engineContext, MajorStages, EngineStage.PrepareWorkflow)
        {
            _toolsService = Guard.ArgumentNotNull(toolsService, "toolsService");
            // stageFactory is used only inside the constructor, so it is checked but not kept.
            Guard.ArgumentNotNull(stageFactory, "stageFactory");
            _deviceFirmwareService = Guard.ArgumentNotNull(deviceFirmwareService, "deviceFirmwareService");
            _continueCommand = new Command(Continue, CanContinue);
            _cancelCommand = new Command(Cancel, CanCancel);
            _cancelDetectionCommand = new Command(CancelDetection, CanCancelDetection);
            _editUserCommand = new Command(EditUserCommandExecute);
            _refillLicenseCommand = new Command(RefillLicenseCommandExecute, CanRefillLicenseCommandExecute);

            _refillLicenseProgressInfo = new RefillLicenseProgressInfo();

            _deviceData = new DeviceDataInfo();
            _detectInfo = new DetectInfo();
            _failureInfo = new FailureInfo();

            _stages = new Dictionary<EngineStage, IEngineStage>();

            // Every EngineStage value is requested, so the factory must return a stage for each
            // one; if it throws for any value, this constructor throws too.
            foreach (EngineStage e in Enum.GetValues(typeof(EngineStage)))
            {
                _stages.Add(e, stageFactory.CreateStage(e));
            }

            // Continue's enabled state comes from the current stage's CanContinue, which may read
            // device data such as the client name checked by the DM refill start stage, so each
            // property change makes the command re-query it.
            _deviceData.PropertyChanged += (sender, args) => _continueCommand.RaiseCanExecuteChanged();
        }

        private void EditUserCommandExecute(object obj)
        {
            SetUserAction(UserAction.EditUser);
        }

        private void RefillLicenseCommandExecute(object obj)
        {
            SetUserAction(UserAction.RefillLicense);
        }

        private bool CanRefillLicenseCommandExecute(object obj)
        {
            return true;
        }

        public ICommand RefillLicenseCommand
        {
            get { return _refillLicenseCommand; }
        }

        #region Continue

        public ICommand ContinueCommand
        {
            get
            {
                return _continueCommand;
            }
        }

        private bool CanContinue(object parameter)
        {
            // Delegates to the stage instance for CurrentStage, passing this engine as its
            // context.
            return _stages[CurrentStage].CanContinue(this);
        }

        private void Continue(object parameter)
        {
            // Checked again on execute so that a Continue arriving while the stage refuses is
            // ignored rather than turned into a user action.
            if (CanContinue(parameter))
            {
                SetUserAction(UserAction.Continue);
            }
        }

        #endregion

        #region CancelDetection

        public ICommand CancelDetectionCommand
        {
            get { return _cancelDetectionCommand; }
        }

        private bool CanCancelDetection(object parameter)
        {
            // Offered only while USB detection is current and cancellation has not yet been
            // requested.
            return CurrentStage == EngineStage.DetectingUsbDevice && !_detectInfo.IsCancelDetectionRequested;
        }

        private void CancelDetection(object parameter)
        {
            if (CanCancelDetection(parameter))
            {
                // The detect stages read this flag through
                // IEngineContext.IsCancelDetectionRequested in the cancel callback they pass to
                // their detect service; nothing in this class clears it.
                _detectInfo.IsCancelDetectionRequested = true;
                // CanCancelDetection now returns false, so the command is told to re-query its
                // state and disable itself.
                _cancelDetectionCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Cancel

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        private bool CanCancel(object parameter)
        {
            return true;
        }

        private void Cancel(object parameter)
        {
            if (CanCancel(parameter))
            {
                SetUserAction(UserAction.Cancel);
            }
        }

        #endregion

        #region CopyAndPrint

        /// <summary>
        /// These are pass-throughs to the tools service's shared commands.
        /// </summary>
        public ICommand CopyToClipBoardCommand
        {
            get
            {
                return _toolsService.CopyDocumentToClipboardCommand;
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                return _toolsService.PrintDocumentCommand;
            }
        }

        #endregion

        #region

        public ICommand EditUserCommand
        {
            get { return _editUserCommand; }
        }

        #endregion

        #region Context

        public IDeviceDataInfo DeviceData
        {
            get
            {
                return _deviceData;
            }
        }

        public IDetectInfo DetectInfo
        {
            get
            {
                return _detectInfo;
            }
        }

        public IFailureInfo FailureInfo
        {
            get
            {
                return _failureInfo;
            }
        }

        public IRefillLicenseProgressInfo RefillLicenseProgressInfo
        {
            get { return _refillLicenseProgressInfo; }
        }

        /// <summary>
        /// Recomputed on each UpdateDeviceData by asking the firmware service about the device just
        /// read.
        /// </summary>
        public bool IsRogerUpgraderObsolete { get; private set; }

        public void UpdateLicenseRefillProgress(double progress, string message)
        {
            _refillLicenseProgressInfo.Progress = progress;
            _refillLicenseProgressInfo.Message = message;
        }

        #endregion

        protected override ProcessResult ProcessCurrentStage()
        {
            // The stage picks the next stage or ends the workflow through MoveToStage or
            // FinishWorkflow on this context, and its result is converted to the base class's
            // ProcessResult.
            return _stages[CurrentStage].Process(this).Unwrap<ProcessResult>();
        }

        protected override EngineStage GetMajorStageForStage(EngineStage stage)
        {
            // Both edit-user stages report DisplayData as their major stage; every other stage
            // uses the base mapping.
            if (stage == EngineStage.EditUserMethod_Request || stage == EngineStage.EditUserMethod_ProgressWrite)
            {
                return EngineStage.DisplayData;
            }
            return base.GetMajorStageForStage(stage);
        }

        IDevice IEngineContext.Device
        {
            get { return _device; }
            set { _device = value; }
        }

        /// <summary>
        /// Write-only: stages set a failure reason here, and it is read back through
        /// FailureInfo.Failure.
        /// </summary>
        object IEngineContext.FailureReason
        {
            set
            {
                _failureInfo.Failure = value;
            }
        }

        void IEngineContext.UpdateDeviceData(IDevice device, DeviceData deviceData)
        {
            // Both values are refreshed in one call, so IsRogerUpgraderObsolete matches the device
            // whose data was just stored.
            _deviceData.Update(device, deviceData);
            IsRogerUpgraderObsolete = _deviceFirmwareService.IsCallingApplicationObsolete(device);
        }

        public string ClientFirstName => DeviceData.ClientFirstname;

        public string ClientName => DeviceData.ClientName;

        /// <summary>
        /// Writes through DeviceData, which ClientName and ClientFirstName read back.
        /// </summary>
        public void UpdateClientName(string clientName, string clientFirstName)
        {
            DeviceData.ClientName = clientName;
            DeviceData.ClientFirstname = clientFirstName;
        }

        bool IEngineContext.IsCancelDetectionRequested
        {
            get { return _detectInfo.IsCancelDetectionRequested; }
        }

        /// <summary>
        /// Set to true by the DM detect stage's callback when the detect service reports a relay.
        /// </summary>
        bool IEngineContext.IsRelayDetected
        {
            set { _detectInfo.IsRelayDetected = value; }
        }

        /// <summary>
        /// Supplied by each concrete workflow; the USB workflow returns the value given to
        /// Initialize.
        /// </summary>
        public abstract ReadDataWorkflowMode Mode { get; }
    }
}
