using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Norlebex.TelviTro.Platform.Device.Interface.Protocols.HID
{
  /// <summary>
  /// This class allows static invocation of all of the operations exposed by the API classes.
  /// </summary>
  public static class HidDevices
  {
    #region Class Data
    private static Guid classGuid = Guid.Empty;
    /// <summary>
    /// This accessor gets the HID class GUID.
    /// </summary>
    public static Guid HidClassGuid
    {
      get
      {
        // The GUID is fetched once and cached. Guid.Empty marks "not yet loaded", so the first
        // caller pays for the native call.
        if (classGuid == Guid.Empty)
        {
          NativeMethods.HidD_GetHidGuid(ref classGuid);
        }
        return classGuid;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// This method searches a set of vendor identifiers and filter options 
    /// for HID devices, returning a collection of those that match.
    /// The structure is as follows.
    /// 1) Gather the devices by vendor id
    /// 2) With the vendor Ids, match the optional filter options
    /// 3) inner loop through the device that matched
    /// </summary>
    /// <param name="vendorIds">The vendor identifiers.</param>
    /// <param name="productId">The product id.</param>
    /// <param name="manufacturer">The manufacturer.</param>
    /// <param name="product">The product.</param>
    /// <param name="serialNumber">The serial number.</param>
    /// <returns>
    /// A HID Device list that matches the vendor identifiers and filter options.
    /// </returns>
    public static List<HidDevice> EnumerateHIDDevicesWithFilterOptions(ushort[] vendorIds, int productId, string manufacturer, string product, string serialNumber)
    {
      HidDeviceIdentifier identifier = new HidDeviceIdentifier();
      // check that all vendor ids are valid
      bool hasNonMatch = false;
      // Any zero vendor ID, or an empty array, makes the whole call return an empty list instead
      // of skipping just that entry. A null array throws here.
      if (vendorIds.Length > 0)
      {
        foreach (ushort tmp in vendorIds)
        {
          if (tmp <= 0)
          {
            hasNonMatch = true;
          }
        }
      }
      else
      {
        hasNonMatch = true;
      }

      //Match optional parameters
      if (productId > 0)
      {
        identifier.ProductId = productId;
      }
      if (manufacturer != null)
      {
        identifier.Manufacturer = manufacturer;
      }
      if (product != null)
      {
        identifier.Product = product;
      }
      if (serialNumber != null)
      {
        identifier.SerialNumber = serialNumber;
      }

      //if nonmatch, then return an empty list
      if (hasNonMatch == false)
      {
        return EnumerateHIDDevices(vendorIds, identifier);
      }
      else
      {
        return new List<HidDevice>();
      }
    }

    public static List<string> InspectHIDDevicesWithoutFilterOptions()
    {
      return InspectHIDDevices();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// This method searches a set of vendor identifiers for HID devices that 
    /// match the identifier, returning a collection of it.
    /// </summary>
    /// <param name="vendorIds">The vendor identifiers.</param>
    /// <param name="identifier">The identifier holding the filter options.</param>
    /// <returns>
    /// A HID Device list.
    /// </returns>
    private static List<HidDevice> EnumerateHIDDevices(ushort[] vendorIds, HidDeviceIdentifier identifier)
    {
      IntPtr hidDevInfoData;

      // create a new HID device collection to hold instances of the devices found
      List<HidDevice> hidDeviceCollection = new List<HidDevice>();

      // we only care about HID-class devices so request only those
      Guid guidClass = HidClassGuid;

      // get a set of HID-class device information
      hidDevInfoData = NativeMethods.SetupDiGetClassDevs(ref guidClass, null, IntPtr.Zero, NativeMethods.DIGCF_PRESENT | NativeMethods.DIGCF_DEVICEINTERFACE);

      // check the handle
      if (!NativeMethods.Is_INVALID_HANDLE_VALUE(hidDevInfoData))
      {
        string deviceId;

        // initialize a new SP_DEVINFO_DATA struct
        NativeMethods.SP_DEVINFO_DATA sdeiData = new NativeMethods.SP_DEVINFO_DATA();
        // cbSize must be set before the first call or SetupAPI rejects the struct.
        sdeiData.cbSize = Marshal.SizeOf(sdeiData);

        // enumerate all devices in the set
        uint devIndex = 0;
        // devIndex is post-incremented so the call sees 0, 1, 2…; the loop ends when
        // SetupDiEnumDeviceInfo returns false past the last device.
        while (NativeMethods.SetupDiEnumDeviceInfo(hidDevInfoData, devIndex++, ref sdeiData))
        {
          // initialize a new SP_DEVICE_INTERFACE_DATA struct - an interface
          // is similarly defined enough to a device to treat as one here
          NativeMethods.SP_DEVICE_INTERFACE_DATA didData = new NativeMethods.SP_DEVICE_INTERFACE_DATA();
          didData.cbSize = Marshal.SizeOf(didData);

          // enumerate each device interface in a device
          uint fxDevIndex = 0;
          // Passing the HID class GUID limits this to HID interfaces of the current device;
          // fxDevIndex restarts at 0 for each device.
          while (NativeMethods.SetupDiEnumDeviceInterfaces(hidDevInfoData, ref sdeiData, ref guidClass, fxDevIndex++, ref didData))
          {
            // get the device path
            string deviceInterfaceDetails = GetDevicePath(hidDevInfoData, ref didData);
            // One interface can match several vendor IDs in the array; each match builds its own
            // HidDevice, so duplicate IDs give duplicate entries.
            foreach (ushort vendorId in vendorIds)
            {
              // create regular expression to search for path that matches VID
              deviceId = "hid#vid_";
              // The VID is formatted as four lowercase hex digits so it matches the path text;
              // vendor 0x1A2 becomes "hid#vid_01a2". The match is case-sensitive, so an uppercase
              // path would not match.
              deviceId = deviceId + String.Format("{0:x4}", vendorId);

              // The identifier is shared across loop iterations, so VendorId is overwritten for
              // each vendor before Match runs.
              identifier.VendorId = vendorId;

              if (deviceInterfaceDetails != null && Regex.IsMatch(deviceInterfaceDetails, deviceId))
              {
                // get the description
                string description = GetDeviceDescription(hidDevInfoData, ref sdeiData);

                // create a new device type and add it to the collection if it matches the identifier
                HidDevice newDevice = null;
                try
                {
                  newDevice = new HidDevice(deviceInterfaceDetails, description);
                  // A device that is not kept is disposed here, and one that makes Match throw is
                  // disposed before rethrowing, so only the returned list owns open devices.
                  if (identifier.Match(newDevice))
                  {
                    hidDeviceCollection.Add(newDevice);
                  }
                  else
                  {
                    newDevice.Dispose();
                  }
                }
                catch (Exception)
                {
                  newDevice?.Dispose();
                  // The rethrow skips SetupDiDestroyDeviceInfoList below, so the info set is freed here.
                  NativeMethods.SetupDiDestroyDeviceInfoList(hidDevInfoData);
                  throw;
                }
              }
            }
          }
        }

        // free up device info resources
        NativeMethods.SetupDiDestroyDeviceInfoList(hidDevInfoData);
      }

      return hidDeviceCollection;
    }

    // returns all hid devices by their path names
    private static List<string> InspectHIDDevices()
    {
      IntPtr hidDevInfoData;

      // create a new HID device collection to hold instances of the devices found
      List<string> hidDeviceCollection = new List<string>();

      // we only care about HID-class devices so request only those
      Guid guidClass = HidClassGuid;

      // get a set of HID-class device information
      hidDevInfoData = NativeMethods.SetupDiGetClassDevs(ref guidClass, null, IntPtr.Zero, NativeMethods.DIGCF_PRESENT | NativeMethods.DIGCF_DEVICEINTERFACE);

      // check the handle
      if (!NativeMethods.Is_INVALID_HANDLE_VALUE(hidDevInfoData))
      {
        // initialize a new SP_DEVINFO_DATA struct
        NativeMethods.SP_DEVINFO_DATA sdeiData = new NativeMethods.SP_DEVINFO_DATA();
        sdeiData.cbSize = Marshal.SizeOf(sdeiData);

        // enumerate all devices in the set
        uint devIndex = 0;
        while (NativeMethods.SetupDiEnumDeviceInfo(hidDevInfoData, devIndex++, ref sdeiData))
        {
          // initialize a new SP_DEVICE_INTERFACE_DATA struct - an interface
          // is similarly defined enough to a device to treat as one here
          NativeMethods.SP_DEVICE_INTERFACE_DATA didData = new NativeMethods.SP_DEVICE_INTERFACE_DATA();
          didData.cbSize = Marshal.SizeOf(didData);

          // enumerate each device interface in a device
          uint fxDevIndex = 0;
          while (NativeMethods.SetupDiEnumDeviceInterfaces(hidDevInfoData, ref sdeiData, ref guidClass, fxDevIndex++, ref didData))
          {
            // get the device path
            string deviceInterfaceDetails = GetDevicePath(hidDevInfoData, ref didData);
            if (deviceInterfaceDetails != null)
            {
              // add the device path to the collection
              hidDeviceCollection.Add(deviceInterfaceDetails);
            }
          }
        }

        // free up device info resources
        NativeMethods.SetupDiDestroyDeviceInfoList(hidDevInfoData);
      }

      return hidDeviceCollection;
    }

    /// <summary>
    /// This method retrieves the device path associated with a device interface 
    /// data instance.
    /// </summary>
    /// <param name="deviceInfoSet">The device information set.</param>
    /// <param name="deviceInterfaceData">The device interface data.</param>
    /// <returns>
    /// The device path of the device instance.
    /// </returns>
    private static string GetDevicePath(IntPtr deviceInfoSet, ref NativeMethods.SP_DEVICE_INTERFACE_DATA deviceInterfaceData)
    {
      // initialize the return value
      string devicePath = null;

      // initialize the required buffer size for the call to 
      // SetupDiGetDeviceInterfaceDetail. We don't know the buffer size yet, 
      // so pass 0 for now - this call will fail, but we'll be passed the
      // buffer size to use in the next call
      Int32 bufferSize = 0;
      // Sizing call: with a zero-length buffer it is expected to fail and only fill bufferSize. If
      // bufferSize stays 0, the second call gets an empty buffer and the method returns null.
      NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, IntPtr.Zero, 0, ref bufferSize, IntPtr.Zero);

      // allocate a chunk of memory using the HGlobal methods so that it is
      // released in the OS - and not managed by the CLR - preventing a
      // memory leak
      IntPtr detailDataBuffer = Marshal.AllocHGlobal(bufferSize);

      // write the required prefix into the buffer - it varies according to the
      // size of an IntPtr used on the particular operating platform that is
      // being used
      if (IntPtr.Size == 4)
      {
        // 4 bytes for a 32-bit operating system
        Marshal.WriteInt32(detailDataBuffer, 4 + Marshal.SystemDefaultCharSize);
      }
      else if (IntPtr.Size == 8)
      {
        // 8 bytes for a 64-bit operating system
        Marshal.WriteInt32(detailDataBuffer, 8);
      }
      else
      {
        // any other architecture is unsupported
        return null;
      }

      // call this method again with the required buffer size
      if (NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, detailDataBuffer, bufferSize, IntPtr.Zero, IntPtr.Zero))
      {
        // convert all the null-terminated Unicode chars in the buffer from
        // the position after the prefix (4 bytes above) to a string
        devicePath = Marshal.PtrToStringAuto(new IntPtr(detailDataBuffer.ToInt64() + 4));
      }
      // release the buffer
      Marshal.FreeHGlobal(detailDataBuffer);

      return devicePath;
    }

    /// <summary>
    /// This method retrieves the description associated with a SP_DEVINFO_DATA 
    /// instance.
    /// </summary>
    /// <param name="deviceInfoSet">The device information set.</param>
    /// <param name="deviceInfoData">The device information data.</param>
    /// <returns>
    /// The device description of the device instance.
    /// </returns>
    private static string GetDeviceDescription(IntPtr deviceInfoSet, ref NativeMethods.SP_DEVINFO_DATA deviceInfoData)
    {
      // initialize the return value
      Int32 requiredSize = 0;
      Int32 propertyRegDataType = 0;
      string description = string.Empty;

      // initialize the required buffer size for the call to 
      // SetupDiGetDeviceRegistryProperty. We don't know the buffer size yet, 
      // so pass 0 for now - this call will fail, but we'll be passed the
      // buffer size to use in the next call
      NativeMethods.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, NativeMethods.SPDRP_DEVICEDESC, ref propertyRegDataType, IntPtr.Zero, 0, ref requiredSize);
      // Only a REG_SZ description is read; any other type, or a failed lookup, leaves the empty
      // string.
      if (propertyRegDataType == NativeMethods.REG_SZ)
      {
        // allocate a chunk of memory using the HGlobal methods so that it is
        // released in the OS - and not managed by the CLR - preventing a
        // memory leak
        IntPtr detailDataBuffer = Marshal.AllocHGlobal(requiredSize);
        // requiredSize from the sizing call is in bytes and includes the terminator, so the buffer
        // fits the whole string.
        if (NativeMethods.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, NativeMethods.SPDRP_DEVICEDESC, IntPtr.Zero, detailDataBuffer, requiredSize, IntPtr.Zero))
        {
          // convert all the null-terminated Unicode chars in the buffer into a string
          description = Marshal.PtrToStringAuto(detailDataBuffer);
        }
        // release the buffer
        Marshal.FreeHGlobal(detailDataBuffer);
      }
      return description;
    }

    #endregion
  }
}
