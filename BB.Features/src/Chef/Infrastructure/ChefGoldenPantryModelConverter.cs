/*
 * Converts the golden pantry server DTO into its domain model. Passes, the optional benefit, the
 * tooltip configs and the popup flags are each converted by a private helper. Every time value is
 * either shifted by the server time of the response or turned from seconds into a TimeSpan.
 */
using System;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.MonosyneExt;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Features.Chef.Infrastructure
{
    [PublicAPI]
    public static class ChefGoldenPantryModelConverter
    {
        /// <summary>
        /// pantryPasses and tooltipsData must be non-null, because both are dereferenced. The
        /// passes keep their server order, and the list is pre-sized to the array length.
        /// </summary>
        public static ChefGoldenPantryModel Convert(ChefGoldenPantryDto dto, DateTime serverTimeNow)
        {
            return new ChefGoldenPantryModel(
                dto.pantryPasses.Select(p => ConvertPantryPass(p, serverTimeNow)).ToList(dto.pantryPasses.Length),
                ConvertTooltipsData(dto.tooltipsData),
                TimeSpan.FromSeconds(dto.expirationExtraTime),
                TimeSpan.FromSeconds(dto.specialHideTimeBeforeExpiration),
                ConvertToPantryPassBenefitModel(dto.pantryPassBenefit, serverTimeNow),
                ConvertPopupsData(dto.popups));
        }

        private static ChefPantryPassTooltipsDataModel ConvertTooltipsData(ChefTooltipsDataDto dtoTooltipsData) =>
            new ChefPantryPassTooltipsDataModel(
                ConvertTooltipsConfig(dtoTooltipsData.featuredDockExpiration),
                ConvertTooltipsConfig(dtoTooltipsData.featuredDockReadyIn));

        /// <summary>
        /// endTime is adjusted against serverTimeNow through ToServerAdjustedDateTime.
        /// secondsDuration becomes a TimeSpan, so 3600 gives one hour.
        /// </summary>
        private static ChefPantryPassModel ConvertPantryPass(ChefPantryPassDto dto, DateTime serverTimeNow) =>
            new ChefPantryPassModel(
                dto.id,
                dto.amount,
                dto.endTime.ToServerAdjustedDateTime(serverTimeNow),
                TimeSpan.FromSeconds(dto.secondsDuration));

        /// <summary>
        /// No benefit in the response gives a null benefit model, not an empty one.
        /// </summary>
        private static ChefPantryPassBenefitModel ConvertToPantryPassBenefitModel(PantryPassBenefitDto dto,
                                                                                  DateTime serverTimeNow) =>
            dto == null
                ? null
                : new ChefPantryPassBenefitModel(
                    dto.id,
                    dto.amount,
                    dto.endTime.ToServerAdjustedDateTime(serverTimeNow),
                    dto.nextCollectTime.ToServerAdjustedDateTime(serverTimeNow),
                    dto.tierId,
                    TimeSpan.FromSeconds(dto.secondsDuration));

        /// <summary>
        /// showDuration is multiplied by 1000, so 5 becomes 5000. The other three values are copied
        /// unchanged.
        /// </summary>
        private static ChefPantryPassTooltipConfigModel ConvertTooltipsConfig(ChefTooltipsConfigDto dto) =>
            new ChefPantryPassTooltipConfigModel(
                dto.showDuration * 1000,
                dto.showThreshold,
                dto.showCount,
                dto.eachTimeShowThreshold);
        
        /// <summary>
        /// A missing popups block gives showTimesUp false.
        /// </summary>
        private static ChefPantryPopupsDataModel ConvertPopupsData(ChefPopupsDataDto dto) =>
            new ChefPantryPopupsDataModel(dto?.showTimesUp ?? false);
    }
}
