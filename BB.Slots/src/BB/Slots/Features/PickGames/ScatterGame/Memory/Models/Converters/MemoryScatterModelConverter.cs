/*
 * Turns a scatter game frame from a spin result into the generic pick game model for the memory
 * variant. The public converter makes a fresh internal converter per call with the frame and
 * restore flag. The internal one overrides steps of the shared scatter conversion: a round's item
 * count becomes its pick count, a field's rewards are merged so each type appears once, and a
 * missing completion reward stays null. Raw rewards map to pick rewards with a multiplier of 1.
 * Reward types other than coins, credits, powerups and collection throw.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Models.Converters
{
    internal class MemoryScatterModelConverter : IPickGameModelConverter<ScatterGameFrameModel>
    {
        public PickGameModel Convert(ScatterGameFrameModel rawModel, bool isRestored)
        {
            return new MemoryScatterModelInternalConverter(rawModel, isRestored).Convert();
        }
    }

    internal class MemoryScatterModelInternalConverter : ScatterToPickGameInternalConverter
    {
        public MemoryScatterModelInternalConverter(ScatterGameFrameModel rawModel, bool isRestored) : base(rawModel, isRestored)
        {
            // ctor
        }

        protected override PickGameRoundModel ConvertRound(int index, bool fillPicks, ScatterStageModel stage)
        {
            var roundModel = base.ConvertRound(index, fillPicks, stage);
            // A round whose base conversion produced 12 picks therefore reports 12 items.
            roundModel.ItemsCount = roundModel.Picks.Length;
            return roundModel;
        }

        /// <summary>
        /// Rewards of one type are folded into the first model of that type, so list order follows
        /// first appearance. Amounts are summed, and the id survives only while all merged rewards
        /// share it; otherwise it becomes 0. For example, Coins 100 with id 5 plus Coins 50 with id
        /// 7 give one Coins entry of 150 with id 0.
        /// </summary>
        protected override IEnumerable<PickRewardModel> ConvertRewards(ScatterFieldModel field)
        {
            var list = new List<PickRewardModel>(field.Rewards.Length);
            
            foreach (var reward in field.Rewards)
            {
                var model = ToModel(reward);
                var rewardView = list.FirstOrDefault(i => i.Type == model.Type);
                if (rewardView != null)
                {
                    if (rewardView.Id != model.Id)
                    {
                        rewardView.Id = 0;
                    }
                    rewardView.DisplayAmount += model.DisplayAmount;
                }
                else
                {
                    list.Add(model);
                }
            }
            
            return list;
        }

        protected override PickRewardModel ConvertCompletionReward(RewardModel model)
        {
            if (model is null)
            {
                return null;
            }
            return ToModel(model);
        }

        private PickRewardModel ToModel(RewardModel reward)
        {
            // DisplayAmount holds the amount cast to int, while RawModel keeps the original reward
            // object.
            return new PickRewardModel
            {
                Id = reward.ItemId,
                Type = ConvertRewardType(reward.Type),
                DisplayAmount = (int) reward.Amount,
                Multiplier = 1,
                RawModel = reward
            };
        }

        private PickGameRewardType ConvertRewardType(RewardType t)
        {
            switch (t)
            {
                case RewardType.Coins:
                    return PickGameRewardType.Coins;
                case RewardType.Credits:
                    return PickGameRewardType.Credits;
                case RewardType.Powerups:
                    return PickGameRewardType.Powerups;
                case RewardType.Collection:
                    return PickGameRewardType.Collection;
                default:
                    // The exception carries the unexpected value, and conversion of the reward
                    // stops there.
                    throw new System.ArgumentOutOfRangeException(nameof(t), t, null);
            }
        }
    }
}
