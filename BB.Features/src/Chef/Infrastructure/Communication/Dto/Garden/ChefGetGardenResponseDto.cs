/*
 * Garden page response: spots, seeds, watering timers, status, an impressions map, UI flags and
 * tutorial state, with a settable Timestamp. Its feature enumerator passes on only the features
 * tied to the garden-page-closed event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefGetGardenResponseDto : ChefStatusResponseDtoBase, INeedTimestamp,
        IDataEnumerator<FeatureDto>
    {
        /// <summary>
        /// Event id that marks a feature as belonging to the garden-page-closed trigger.
        /// </summary>
        private const int GardenPageClosedEventId = 221;

        public ChefGardenSpotDto[] spots;
        public ChefGardenSeedDto[] seeds;
        public ChefGardenWateringDto watering;
        public ChefGardenStatusDto gardenStatus;
        public FeatureDto[] features;
        public Dictionary<string, bool> impressions;
        public bool shouldShowDoubleMultiplierRules;
        public bool shouldShowAutomaticWateringRules;
        public bool shouldShowBoosterInfoTooltip;
        public bool shouldShowBoostArea;
        public bool shouldShowSecretSetUnlockedPopup;
        public int indexOfLastShownSpotWithAnimation;
        public int tutorialState;
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Filters features down to the page-closed trigger. A null features array yields an
        /// empty sequence.
        /// </summary>
        public IEnumerable<FeatureDto> Enumerate()
        {
            return (features ?? Enumerable.Empty<FeatureDto>()).Where(IsFeatureForGardenPageClosedTrigger);
        }

        /// <summary>
        /// Matches when event_id equals the constant or when event_list contains it. A null
        /// event_list counts as no match through the == true check. Example: event_id 5 with
        /// event_list [3, 221] passes, while event_id 5 with a null list fails.
        /// </summary>
        private static bool IsFeatureForGardenPageClosedTrigger(FeatureDto feature)
        {
            return feature.event_id == GardenPageClosedEventId ||
                   feature.event_list?.Contains(GardenPageClosedEventId) == true;
        }
    }
}
