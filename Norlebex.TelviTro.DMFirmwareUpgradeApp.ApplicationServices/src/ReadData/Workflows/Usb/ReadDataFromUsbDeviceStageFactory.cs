/*
 * Maps each read-data EngineStage to the stage object that runs it in the USB workflow and
 * resolves every stage from the container. The engine calls CreateStage once for each EngineStage
 * value during its construction, so any value without a case here throws
 * ArgumentOutOfRangeException and stops that construction. The USB flow pairs the USB detect,
 * read, edit-user and refill-start stages with shared display, failure and refill stages.
 */
using System;
using Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.Infrastructure;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.Usb
{
    public class ReadDataFromUsbDeviceStageFactory : IReadDataFromUsbDeviceStageFactory
    {
        private readonly IContainer _container;

        public ReadDataFromUsbDeviceStageFactory(IContainer container)
        {
            _container = container;
        }

        public IEngineStage CreateStage(EngineStage stage)
        {
            switch (stage)
            {
                case EngineStage.PrepareWorkflow:
                    return _container.Resolve<PrepareStage>();
                case EngineStage.DetectingUsbDevice:
                    return _container.Resolve<DetectUsbDeviceStage>();
                case EngineStage.ReadingData:
                    return _container.Resolve<ReadDataFromUsbDeviceStage>();
                case EngineStage.DisplayData:
                    return _container.Resolve<DisplayDataStage>();
                case EngineStage.ProcessingFailed:
                    return _container.Resolve<DisplayFailureStage>();
                case EngineStage.EditUserMethod_Request:
                    return _container.Resolve<EditUserNameUsbDeviceStage>();
                case EngineStage.EditUserMethod_ProgressWrite:
                    return _container.Resolve<EditUserNameUsbProgressStage>();
                // The USB refill start stage always enables Continue, unlike the DM variant's
                // client-name check.
                case EngineStage.LicenseRefillStart:
                    return _container.Resolve<RefillLicenseStartUsbStage>();
                case EngineStage.LicenseRefills:
                    return _container.Resolve<RefillLicenseStage>();
                case EngineStage.LicenseRefillSuccess:
                    return _container.Resolve<RefillLicenseSuccessStage>();
                default:
                    throw new ArgumentOutOfRangeException("stage");
            }
        }
    }
}
