/*
 * Immutable result of a read-data workflow that pairs a WorkflowResult with the device data read.
 * Instances come only from the Canceled value, which carries null data, or from the Successful
 * factory.
 */
using Norlebex.General.Core;
using Norlebex.General.Presentation.Workflows;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
    public struct ReadDataWorkflowResult
    {
        public static readonly ReadDataWorkflowResult Canceled = new ReadDataWorkflowResult(null, WorkflowResult.Canceled);
        private readonly IDeviceDataInfo _deviceDataInfo;
        private readonly WorkflowResult _result;

        public static ReadDataWorkflowResult Successful(IDeviceDataInfo deviceDataInfo)
        {
            return new ReadDataWorkflowResult(deviceDataInfo, WorkflowResult.Successful);
        }

        private ReadDataWorkflowResult(IDeviceDataInfo deviceDataInfo, WorkflowResult result)
        {
            _deviceDataInfo = deviceDataInfo;
            _result = result;
        }

        public WorkflowResult Result
        {
            get
            {
                return _result;
            }
        }

        public IDeviceDataInfo DeviceDataInfo
        {
            get
            {
                // Reading data from a result that is not successful fails this assertion, which
                // keeps callers from using the null data of Canceled.
                Guard.AssertIsTrue(_result == WorkflowResult.Successful);
                return _deviceDataInfo;
            }
        }
    }
}
