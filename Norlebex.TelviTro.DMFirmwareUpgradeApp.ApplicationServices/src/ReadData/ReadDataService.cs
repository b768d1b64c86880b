/*
 * Exposes two commands that each start a read-data workflow, one for a USB device and one for a DM
 * device. Each command builds its workflow through the injected factory, initializes it in
 * ReadDataFromDevice mode and runs it while its own RunningState is marked. Each command's
 * CanExecute is false while its mark is held, and the two states are separate, so running one path
 * does not disable the other.
 */
using System.Windows.Input;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Common;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Dm;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Commands;
using Norlebex.General.Presentation.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData
{
  public class ReadDataService : IReadDataService
  {
    private readonly IWorkflowFactory _workflowFactory;

    private readonly RunningState _readDataFromUsbDeviceRunningState;
    private readonly Command _readDataFromUsbDevice;

    private readonly RunningState _readDataFromDmDeviceRunningState;
    private readonly Command _readDataFromDmDevice;

    public ReadDataService(IWorkflowFactory workflowFactory)
    {
      // Guard rejects a null factory here, at construction, rather than on the first command
      // execution.
      _workflowFactory = Guard.ArgumentNotNull(workflowFactory, "workflowFactory");

      _readDataFromUsbDeviceRunningState = new RunningState();
      _readDataFromUsbDevice = new Command(InitiateReadDataFromUsbDeviceWorkflow, _ => !_readDataFromUsbDeviceRunningState.IsRunning);
      // Raising CanExecuteChanged on every running-state change makes bound controls re-query the
      // predicate above, so they are disabled while the workflow runs and enabled again
      // afterwards.
      _readDataFromUsbDeviceRunningState.IsRunningChanged += () => _readDataFromUsbDevice.RaiseCanExecuteChanged();

      _readDataFromDmDeviceRunningState = new RunningState();
      _readDataFromDmDevice = new Command(InitiateReadDataFromDmDeviceWorkflow, _ => !_readDataFromDmDeviceRunningState.IsRunning);
      _readDataFromDmDeviceRunningState.IsRunningChanged += () => _readDataFromDmDevice.RaiseCanExecuteChanged();
    }

    public ICommand InitiateReadDataFromUsbDeviceWorkflowCommand { get { return _readDataFromUsbDevice; } }

    public ICommand InitiateReadDataFromDmDeviceWorkflowCommand { get { return _readDataFromDmDevice; } }

    /// <summary>
    /// The command parameter is ignored. The workflow is created before the mark is set, so if the
    /// factory throws, the command stays enabled.
    /// </summary>
    private void InitiateReadDataFromUsbDeviceWorkflow(object parameter)
    {
      var workflow = _workflowFactory.CreateWorkflow<IReadDataFromUsbDeviceWorkflow>();

      using (_readDataFromUsbDeviceRunningState.MarkAsRunning())
      {
        workflow.Initialize(ReadDataWorkflowMode.ReadDataFromDevice);
        workflow.Run();
      }
    }

    private void InitiateReadDataFromDmDeviceWorkflow(object parameter)
    {
      var workflow = _workflowFactory.CreateWorkflow<IReadDataFromDmDeviceWorkflow>();

      using (_readDataFromDmDeviceRunningState.MarkAsRunning())
      {
        workflow.Initialize(ReadDataWorkflowMode.ReadDataFromDevice);
        workflow.Run();
      }
    }
  }
}
