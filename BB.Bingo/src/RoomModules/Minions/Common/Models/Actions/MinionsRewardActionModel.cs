/*
 * Action model holding per-creature reward models for one action, while the base class keeps the
 * action type.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions {
    internal class MinionsRewardActionModel : MinionsActionModelBase {
        public readonly MinionsCreatureRewardModel[] RewardModels;

        public MinionsRewardActionModel(MinionsActionType type, MinionsCreatureRewardModel[] rewardModels) : base(type) {
            RewardModels = rewardModels;
        }
    }
}
