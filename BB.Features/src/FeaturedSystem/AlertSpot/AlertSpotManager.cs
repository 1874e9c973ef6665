/*
 * Relays requests to enable or disable alert spots to their subscribers as events.
 */
using System;

namespace BB.Features.FeaturedSystem.AlertSpot
{
    public class AlertSpotManager : IAlertSpotManager
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action AlertSpotDisabled = () => { };

        public event Action AlertSpotEnabled = () => { };

        public void DisableAlertSpot()
        {
            AlertSpotDisabled();
        }

        public void EnableAlertSpot()
        {
            AlertSpotEnabled();
        }
    }
}
