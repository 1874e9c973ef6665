/*
 * Maps the piggy server DTO graph into PiggyInfoModel and its nested promotion, field, reward and
 * timer models. Convert is the entry point, and a null DTO becomes PiggyInfoModel.Disabled.
 * Otherwise each array is converted by a helper that returns the Core.Utils empty array for null
 * or empty input, so these models never receive null arrays from here. Rewards are handed to the
 * injected IRewardConverter, one call per promotion reward.
 */
using System.Linq;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Features.Piggy.Common.Communication
{
    public class PiggyConverter : IPiggyConverter
    {
        private readonly IRewardConverter _rewardConverter;

        public PiggyConverter(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }

        /// <summary>
        /// Example: label null, tutorialSeen false and showPiggy 1 give a model with an empty
        /// label, the tutorial flag set to true, and (PiggySource)1 as source.
        /// </summary>
        public PiggyInfoModel Convert(PiggyDto dto)
        {
            return dto != null
                ? new PiggyInfoModel(dto.status, 
                    dto.tier,
                    dto.credits_amount,
                    ConvertTimers(dto.timers),
                    ConvertPiggyPromotions(dto.promotions),
                    dto.label ?? string.Empty,
                    !dto.tutorialSeen,
                    (PiggySource) dto.showPiggy,
                    dto.modesCount) 
                : PiggyInfoModel.Disabled;
        }

        private PiggyPromoModel[] ConvertPiggyPromotions(PiggyPromoDto[] dtos)
        {
            if (dtos.IsNullOrEmpty())
            {
                return Core.Utils.Array<PiggyPromoModel>.Empty;
            }

            // Each promotion reuses ConvertTimers, so promotion timers follow the same
            // null-to-empty rule as the top-level timers.
            return dtos.SelectArray(d => new PiggyPromoModel(
                d.id, d.type, d.resource_type, ConvertTimers(d.timers),
                ConvertPiggyPromoFields(d.fields), ConvertPiggyPromoRewards(d.rewards), d.showSaleRibbonOnWidget));
        }

        private static PiggyPromoFieldModel[] ConvertPiggyPromoFields(PiggyPromoFieldDto[] dtos)
        {
            if (dtos.IsNullOrEmpty())
            {
                return Core.Utils.Array<PiggyPromoFieldModel>.Empty;
            }
            
            // ToArray receives dtos.Length as its size, since Select produces exactly one model
            // per input element.
            return dtos.Select(d => new PiggyPromoFieldModel
            {
                Name = d.name,
                Value = d.value
            }).ToArray(dtos.Length);
        }

        private PiggyPromoRewardModel[] ConvertPiggyPromoRewards(PiggyPromoRewardDto[] dtos)
        {
            if (dtos.IsNullOrEmpty())
            {
                return Core.Utils.Array<PiggyPromoRewardModel>.Empty;
            }

            return dtos.SelectArray(d => new PiggyPromoRewardModel(d.name, _rewardConverter.Convert(d.reward)));
        }
        
        private static PiggyTimerModel[] ConvertTimers(PiggyTimerDto[] dtos)
        {
            if (dtos.IsNullOrEmpty())
            {
                return Core.Utils.Array<PiggyTimerModel>.Empty;
            }

            return dtos.Select(d => new PiggyTimerModel
            {
                Type = d.type,
                EndDate = d.date_end
            }).ToArray(dtos.Length);
        }
    }
}
