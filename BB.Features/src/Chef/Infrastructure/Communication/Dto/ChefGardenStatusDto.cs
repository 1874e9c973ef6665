/*
 * Garden status: collect and watering readiness, next watering time as a long, a tooltip flag, a
 * ready count, a state string, and boolean impressions keyed by string.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefGardenStatusDto
    {
        public bool isReadyForCollecting;
        public bool isReadyForWatering;
        public long nextWateringTime;
        public bool shouldShowTutorialTooltips;
        public int readyForCollectCount;
        public string gardenState;
        
        public Dictionary<string, bool> impressions;
    }
}
