/*
 * Adapts the alert spot manager to the ILocker interface. Lock disables the alert spot and Unlock
 * enables it again, and nothing is kept here beyond the manager reference.
 */
using BB.Features.Utils;

namespace BB.Features.FeaturedSystem.AlertSpot
{
    public class AlerSpotLocker : ILocker
    {
        private readonly IAlertSpotManager _alertSpotManager;

        public AlerSpotLocker(IAlertSpotManager alertSpotManager)
        {
            _alertSpotManager = alertSpotManager;
        }

        public void Lock()
        {
            _alertSpotManager.DisableAlertSpot();
        }

        public void Unlock()
        {
            _alertSpotManager.EnableAlertSpot();
        }
    }
}
