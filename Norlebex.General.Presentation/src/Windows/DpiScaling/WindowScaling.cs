/*
 * Returns the per-monitor scaling once one has been set, and the fallback scaling otherwise;
 * passing null to SetPerMonitorScaling goes back to the fallback.
 */
namespace Norlebex.General.Presentation.Windows.DpiScaling
{
    public class WindowScaling
    {
        private readonly IScaling2D _fallbackScaling;
        private IScaling2D _perMonitorScaling;

        public WindowScaling(IScaling2D fallbackScaling)
        {
            _fallbackScaling = fallbackScaling;
        }

        public void SetPerMonitorScaling(IScaling2D scaling2D)
        {
            _perMonitorScaling = scaling2D;
        }

        public IScaling2D Scaling
        {
            get { return _perMonitorScaling ?? _fallbackScaling; }
        }
    }
}
