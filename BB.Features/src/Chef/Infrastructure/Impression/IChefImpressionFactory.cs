/*
 * Factory for impression DTOs, with one parameterless method per garden hint seen: watering
 * multiplier rules, automatic watering rules, boosters tooltip, secret popup and just unlocked
 * spots.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.Impression
{
	internal interface IChefImpressionFactory
	{
		ChefImpressionDto CreateGardenWateringMultiplierRulesShowedImpression();
		ChefImpressionDto CreateGardenAutomaticWateringRulesShowedImpression();
		ChefImpressionDto CreateGardenBoostersTooltipShowedImpression();
		ChefImpressionDto CreateGardenSecretPopupShowedImpression();
		ChefImpressionDto CreateGardenJustUnlockedSpotsShowedImpression();
	}
}
