/*
 * Roll step of type CollectTileRewards with skin and processed reward lists, a view type, and two
 * flags derived once in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class CollectTileRewardsStepActionModel : StepActionModel
    {
        public readonly IReadOnlyList<RewardModel> RewardSkins;
        public readonly IReadOnlyList<RewardModel> ProcessedRewards;
        public readonly RewardActionViewType ViewType;

        public CollectTileRewardsStepActionModel(
            IReadOnlyList<RewardModel> rewardSkins,
            IReadOnlyList<RewardModel> processedRewards,
            RewardActionViewType viewType) : base(StepActionType.CollectTileRewards)
        {
            this.RewardSkins = rewardSkins;
            this.ProcessedRewards = processedRewards;
            this.ViewType = viewType;
            
            // Only the first skin is examined, so the flag is true whenever it is a
            // DoubleDiceBoost, whatever the later entries are. An empty list yields null through
            // ?. and so false, and a null list makes FirstOrDefault throw.
            this.IsDoubleDiceReward = this.RewardSkins.FirstOrDefault()?.Type == RewardType.DoubleDiceBoost;
            // IsSurpriseBox is true only when ViewType equals RewardActionViewType.SurpriseBox.
            this.IsSurpriseBox = this.ViewType == RewardActionViewType.SurpriseBox;
        }

        public bool IsDoubleDiceReward { get; }
        public bool IsSurpriseBox { get; }
    }
}
