using System.Windows;

namespace Norlebex.General.Presentation.Windows
{
    /// <summary>
    /// Keeps a window's placement between runs.
    /// </summary>
    public interface IWindowPlacementSettings
    {
        void SaveWindowPlacement(Window window);

        bool TryLoadWindowPlacement(Window window);
    }
}
