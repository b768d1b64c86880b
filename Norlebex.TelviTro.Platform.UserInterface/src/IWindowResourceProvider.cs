using System;

namespace Norlebex.TelviTro.Platform.UserInterface
{
    /// <summary>
    /// The resource dictionaries that style the application's dialog windows.
    /// </summary>
    public interface IWindowResourceProvider
    {
        Uri DialogWindowResources { get; }

        Uri MessageBoxWindowResources { get; }
    }
}
