/*
 * Maps the piggy DTO received from communication into immutable models. ToModel handles the
 * top-level object. Private helpers convert the nested arrays of timers and promotions, and each
 * promotion's timers, fields and rewards. Every helper turns a null or empty input into an empty
 * array, so the models never receive null collections. Non-empty inputs map one-to-one, in order.
 */
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using Core.Utils;
using System;
using System.Linq;
using BB.Utils;
using BB.Features.Rewards.Converters;
    
namespace BB.Features.Piggy.Common.Communication
{
    public static class PiggyInfoConverter
    {
        public static PiggyInfoModel ToModel(PiggyDto dto)
        {
            // A null DTO gives the shared Disabled model, not an exception. A null label becomes
            // an empty string. tutorialSeen is inverted, so the model's flag is true while the
            // tutorial is still unseen. showPiggy is cast straight to PiggySource with no range
            // check.
            return dto != null
                ? new PiggyInfoModel(
                    dto.status,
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
        
        /// <summary>
        /// Each promotion reuses ConvertTimers and the two helpers below. A promotion with null
        /// timers, fields or rewards therefore gets empty arrays.
        /// </summary>
        private static PiggyPromoModel[] ConvertPiggyPromotions(PiggyPromoDto[] dtos)
        {
            if (dtos.IsNullOrEmpty())
            {
                return Array<PiggyPromoModel>.Empty;
            }

            return dtos.SelectArray(d => new PiggyPromoModel(
                d.id,
                d.type,
                d.resource_type,
                ConvertTimers(d.timers),
                ConvertPiggyPromoFields(d.fields),
                ConvertPiggyPromoRewards(d.rewards),
                d.showSaleRibbonOnWidget));
        }
        
        private static PiggyPromoFieldModel[] ConvertPiggyPromoFields(PiggyPromoFieldDto[] dtos)
        {
            if (dtos.IsNullOrEmpty())
            {
                return Array<PiggyPromoFieldModel>.Empty;
            }

            return dtos.Select(d => new PiggyPromoFieldModel()
            {
                Name = d.name,
                Value = d.value,
            }).ToArray(dtos.Length);
        }
        
        /// <summary>
        /// Each reward payload goes through RewardDataConverter.ToModel, paired with its name.
        /// Three DTOs give three models in the same order.
        /// </summary>
        private static PiggyPromoRewardModel[] ConvertPiggyPromoRewards(PiggyPromoRewardDto[] dtos)
        {
            if (dtos.IsNullOrEmpty())
            {
                return Array<PiggyPromoRewardModel>.Empty;
            }

            return dtos.Select(d => new PiggyPromoRewardModel(d.name, RewardDataConverter.ToModel(d.reward))).ToArray(dtos.Length);
        }

        /// <summary>
        /// Shared by the top-level model and every promotion. Each timer copies its type and takes
        /// date_end as EndDate.
        /// </summary>
        private static PiggyTimerModel[] ConvertTimers(PiggyTimerDto[] dtos)
        {
            if (dtos.IsNullOrEmpty())
            {
                return Array<PiggyTimerModel>.Empty;
            }

            return dtos.Select(d => new PiggyTimerModel
            {
                Type = d.type,
                EndDate = d.date_end
            }).ToArray(dtos.Length);
        }
    }
}
