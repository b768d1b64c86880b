/*
 * Holds the device details shown after a read and fills them in one pass in Update, from the
 * connected device and the data read from it. Update copies the identity and client fields. For a
 * device whose runtime type derives from HeliosWimbledonDevice, it also reads the license flags,
 * compares the firmware with the latest one from DeviceFirmwareService, and decides whether a
 * license refill is allowed or an update comes first. Client-name flags are cleared for such
 * devices and the Roger fields are set instead, and every setter notifies through ChangeAndNotify.
 */
using Norlebex.Chinook.UiFramework.Common;
using Norlebex.TelviTro.Platform.Device.Devices.HELIOS;
using Norlebex.TelviTro.Platform.Device.Interface.Classes;
using Norlebex.TelviTro.Platform.Tasks.Device;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.DeviceDataInfo.
  /// </summary>
  public class DeviceDataInfo : ValidatableBase, IDeviceDataInfo
  {
    private string _productName;
    public string ProductName
    {
      get { return _productName; }
      private set
      {
        // Each of the four identity setters passes its own non-null check to UpdateIsValid.
        ChangeAndNotify(ref _productName, value);
        UpdateIsValid(value != null);
      }
    }

    private string _serialNumber;
    public string SerialNumber
    {
      get { return _serialNumber; }
      private set
      {
        ChangeAndNotify(ref _serialNumber, value);
        UpdateIsValid(value != null);
      }
    }

    private string _firmwareVersion;
    public string FirmwareVersion
    {
      get { return _firmwareVersion; }
      private set
      {
        ChangeAndNotify(ref _firmwareVersion, value);
        UpdateIsValid(value != null);
      }
    }

    private string _hardwareVersion;
    public string HardwareVersion
    {
      get { return _hardwareVersion; }
      private set
      {
        ChangeAndNotify(ref _hardwareVersion, value);
        UpdateIsValid(value != null);
      }
    }

    /// <summary>
    /// This field backs ClientFirstname, while _clientName, declared below, backs ClientName.
    /// </summary>
    private string _clientFirstname;
    public string ClientName
    {
      get { return _clientName; }
      set { ChangeAndNotify(ref _clientName, value); }
    }

    private string _clientName;
    public string ClientFirstname
    {
      get { return _clientFirstname; }
      set { ChangeAndNotify(ref _clientFirstname, value); }
    }

    private bool _hasClientName;
    public bool HasClientName
    {
      get { return _hasClientName; }
      private set { ChangeAndNotify(ref _hasClientName, value); }
    }

    private bool _hasClientFirstName;
    public bool HasClientFirstName
    {
      get { return _hasClientFirstName; }
      private set { ChangeAndNotify(ref _hasClientFirstName, value); }
    }

    private bool _hasClientInfoEditable;
    public bool HasClientInfoEditable
    {
      get { return _hasClientInfoEditable; }
      private set { ChangeAndNotify(ref _hasClientInfoEditable, value); }
    }

    private bool _isRogerInDevice;
    public bool IsRogerInDevice
    {
      get { return _isRogerInDevice; }
      private set { ChangeAndNotify(ref _isRogerInDevice, value); }
    }

    private string _rogerReceiver;

    public string RogerReceiver
    {
      get { return _rogerReceiver; }
      set { ChangeAndNotify(ref _rogerReceiver, value); }
    }

    private bool _maxNumberOfLicenseRefillsReached;
    public bool MaxNumberOfLicenseRefillsReached
    {
      get { return _maxNumberOfLicenseRefillsReached; }
      set { ChangeAndNotify(ref _maxNumberOfLicenseRefillsReached, value); }
    }

    private bool _licenseRefillAllowed;
    public bool LicenseRefillAllowed
    {
      get { return _licenseRefillAllowed; }
      set { ChangeAndNotify(ref _licenseRefillAllowed, value); }
    }

    private bool _deviceNeedsToBeUpdated;
    public bool DeviceNeedsToBeUpdated
    {
      get { return _deviceNeedsToBeUpdated; }
      set { ChangeAndNotify(ref _deviceNeedsToBeUpdated, value); }
    }


    private byte _refillCounter;
    public byte RefillCounter
    {
      get { return _refillCounter; }
      set { ChangeAndNotify(ref _refillCounter, value); }
    }
    /// <summary>
    /// The refill limit; after Update runs on a device that allows refills, RefillCounter holds the
    /// count still remaining below this limit.
    /// </summary>
    private const int _maximumLicenseRefillNumber = 5;


    public void Update(IDevice device, DeviceData deviceData)
    {
      // Both branches below overwrite this, so its initial value never reaches the flags at the
      // end.
      var isHeliosWimbledon = true;
      byte receiver = 0;
      bool isUnlimitedLicense = false;

      // read the device information
      ProductName = device.ProductName;
      SerialNumber = deviceData.SerialNumber;
      FirmwareVersion = device.FirmwareVersion.ToString();
      HardwareVersion = deviceData.HardwareVersion.ToString();
      ClientName = deviceData.ClientName;
      ClientFirstname = deviceData.ClientFirstname;
      HasClientInfoEditable = deviceData.ClientInfoIsEditable;

      // IsSubclassOf is false for an object whose type is exactly HeliosWimbledonDevice, so only
      // derived types take this branch, and a null inner device goes to the else branch.
      if (device.device != null && device.device.GetType().IsSubclassOf(typeof(HeliosWimbledonDevice)))
      {
        isHeliosWimbledon = true;
        HeliosWimbledonDevice heliosDevice = (HeliosWimbledonDevice)device.device;
        LicenseReadFailure failure = LicenseReadFailure.No_failure;
        heliosDevice.GetUnlimitedLicenseFlag(out isUnlimitedLicense);

        // With an unlimited license no transferable count is read, so receiver stays 0.
        if (isUnlimitedLicense == false)
        {
          heliosDevice.GetTransferrableRogerLicense(out receiver, out failure);
        }

        Firmware latestFirmware;
        try
        {
          var firmwareService = new DeviceFirmwareService();
          latestFirmware = firmwareService.GetFirmwareForStrategy(device, true);
          DeviceNeedsToBeUpdated = latestFirmware.Version != device.FirmwareVersion;
        }
        catch (System.ArgumentNullException)
        {
          // A missing firmware for the strategy, which surfaces as ArgumentNullException, counts
          // as the device needing an update.
          DeviceNeedsToBeUpdated = true;
        }

        // Any one of these conditions blocks refilling.
        if (isUnlimitedLicense || receiver == 2 || heliosDevice.AllowLicenseRefill() == false || DeviceNeedsToBeUpdated)
        {
          LicenseRefillAllowed = false;
          // Keeps DeviceNeedsToBeUpdated true only when outdated firmware is the sole blocker; for
          // example, an unlimited license with old firmware gives false here.
          DeviceNeedsToBeUpdated = !isUnlimitedLicense && receiver != 2 && heliosDevice.AllowLicenseRefill() && DeviceNeedsToBeUpdated;
        }
        else
        {
          LicenseRefillAllowed = true;

          // The counter is written straight into the field and raises no notification; the
          // RefillCounter assignment below raises it.
          heliosDevice.GetRefillLicenseCounter(out _refillCounter);

          MaxNumberOfLicenseRefillsReached = RefillCounter >= _maximumLicenseRefillNumber ? true : false;
          // Turns used refills into remaining ones: a counter of 3 gives
          // MaxNumberOfLicenseRefillsReached false and RefillCounter 2, and a counter of 5 gives
          // true and 0.
          RefillCounter = (byte)(_maximumLicenseRefillNumber - RefillCounter);
        }
      }
      else
      {
        isHeliosWimbledon = false;
      }

      // Client-name flags can be true only for a non-Helios device.
      HasClientName = !isHeliosWimbledon && deviceData.ClientNamesExist;
      HasClientFirstName = !isHeliosWimbledon && deviceData.ClientFirstNameExists;
      IsRogerInDevice = isHeliosWimbledon;
      // Shows "Unlimited" or the receiver number, which is 0 for a non-Helios device.
      RogerReceiver = isUnlimitedLicense == true ? "Unlimited" : receiver.ToString();
    }
  }
}
