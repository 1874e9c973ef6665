/*
 * Turns the server's lights-on data into the room's models. ToModel takes the skin and the two
 * dauber names as file names without extensions, and sets the active flag to the inverse of the
 * hidden-mode flag. ToLightOnRewardModel loads the current and old rewards into two stacks that
 * every light shares. It hands out one reward per normal light and then a fixed count per super
 * light, so the order of the two loops decides which reward each light gets.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BB.Bingo.RoomModules.LightsOn.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.LightsOn.Common
{
    internal static class LightsOnDataConverter
    {
        /// <summary>
        /// Each normal light gets exactly one reward. Super lights take their count from the dto.
        /// </summary>
        private const int NormalLightRewardsCount = 1;

        public static LightsOnInfoModel ToModel(this LightsOnDto dto)
        {
            return new LightsOnInfoModel()
            {
                ModName = Path.GetFileNameWithoutExtension(dto.gfx),
                DauberName = Path.GetFileNameWithoutExtension(dto.dauber_standard),
                DauberPromoName = Path.GetFileNameWithoutExtension(dto.dauber_super),
                IsActive = !dto.isHiddenMode
            };
        }

        public static LightsOnRewardModel ToLightOnRewardModel(this LightsOnDto dto)
        {
            // Both stacks are drained across both loops below, so later lights get whatever
            // earlier lights left. Old rewards are optional and stay null when the dto has none.
            var rewardsStack = dto.rewards.Select(r => r.ToModel()).ToStack();
            var oldRewardsStack = dto.old_rewards?.Select(r => r.ToModel()).ToStack();

            var normalItemRewards = new List<LightsOnItemRewardModel[]>();
            // For example, 3 bulbs, 2 super lights and 2 rewards per super light give 3 arrays of
            // one reward and 2 arrays of two, popping 7 rewards in all. The rewards list must hold
            // at least that many, because Pop throws on an empty stack.
            for (var i = 0; i < dto.light_bulb_count; i++)
            {
                normalItemRewards.Add(GetItemRewards(NormalLightRewardsCount,
                    rewardsStack, oldRewardsStack));
            }

            var superItemRewards = new List<LightsOnItemRewardModel[]>();
            for (var i = 0; i < dto.super_light_count; i++)
            {
                superItemRewards.Add(GetItemRewards(dto.super_light_rewards_count,
                    rewardsStack, oldRewardsStack));
            }

            // The summary lists every reward in dto order, whatever the stacks consumed.
            var summaryRewards = dto.rewards.Select(RewardDataConverter.ToModel).ToList();

            return new LightsOnRewardModel()
            {
                LightsCount = dto.light_bulb_count,
                SuperLightCount = dto.super_light_count,
                SuperLightRewardsCount = dto.super_light_rewards_count,
                TimeLimitS = dto.time_limit,

                ItemsRewards = normalItemRewards,
                SuperItemsRewards = superItemRewards,
                SummaryRewards = summaryRewards
            };
        }

        private static LightsOnItemRewardModel[] GetItemRewards(int rewardsCount,
            Stack<RewardModel> curRewards, Stack<RewardModel> oldRewards)
        {
            var itemRewards = new LightsOnItemRewardModel[rewardsCount];
            // Checked once per call, so every slot in this array either pairs with an old reward
            // or gets null.
            var isOldExist = !oldRewards.IsNullOrEmpty();
            for (var i = 0; i < rewardsCount; i++)
            {
                itemRewards[i] = new LightsOnItemRewardModel(curRewards.Pop(),
                    isOldExist ? oldRewards.Pop() : null);
            }

            return itemRewards;
        }
    }
}
