/*
 * Bindable progress state for a license refill. It is marked valid at construction because no
 * field carries a rule, and Progress and Message raise change notification through
 * ChangeAndNotify.
 */
using Norlebex.Chinook.UiFramework.Common;

namespace Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows
{
  /// <summary>
  /// Norlebex.TelviTro.DMFirmwareUpgradeApp.ApplicationServices.ReadData.Workflows.RefillLicenseProgressInfo.
  /// </summary>
  public class RefillLicenseProgressInfo : ValidatableBase, IRefillLicenseProgressInfo
  {
    public RefillLicenseProgressInfo()
    {
      UpdateIsValid(true);
    }

    private double _progress;
    public double Progress
    {
      get { return _progress; }
      set { ChangeAndNotify(ref _progress, value); }
    }

    private string _message;
    public string Message
    {
      get { return _message; }
      set { ChangeAndNotify(ref _message, value); }
    }
  }
}
