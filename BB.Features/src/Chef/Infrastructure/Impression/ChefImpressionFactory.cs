/*
 * Builds impression DTOs for garden UI events, with one factory method per event, each giving the
 * DTO a fixed event key as its name. Every call returns a new instance, so callers can send or
 * change each one independently.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.Impression
{
    internal class ChefImpressionFactory : IChefImpressionFactory
    {
        public ChefImpressionDto CreateGardenWateringMultiplierRulesShowedImpression() =>
            CreateImpressionDto("double_multiplier_rules_impression");

        public ChefImpressionDto CreateGardenAutomaticWateringRulesShowedImpression() =>
            CreateImpressionDto("automatic_watering_rules_impression");

        public ChefImpressionDto CreateGardenBoostersTooltipShowedImpression() =>
            CreateImpressionDto("booster_info_tooltip_impression");

        public ChefImpressionDto CreateGardenSecretPopupShowedImpression() =>
            CreateImpressionDto("secret_set_unlocked_popup_impression");

        public ChefImpressionDto CreateGardenJustUnlockedSpotsShowedImpression() =>
            CreateImpressionDto("impression_spot_unlock_animation");

        /// <summary>
        /// Only name is set; every other DTO field keeps its default value.
        /// </summary>
        private static ChefImpressionDto CreateImpressionDto(string name)
        {
            return new ChefImpressionDto
            {
                name = name
            };
        }
    }
}
