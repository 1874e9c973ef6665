/*
 * Immutable result of a successful collect. It holds the granted reward, the action the tile takes
 * next, and whether the VIP animation should play.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Store.Extensions.Freebies.Communication.Models
{
    internal class CollectFreebieBaseModel
    {
        public readonly RewardModel Reward;
        public readonly TileActionModel TileAction;
        public readonly bool IsVipAnimationEnabled;

        public CollectFreebieBaseModel(RewardModel reward, TileActionModel tileAction,  bool isVipAnimationEnabled)
        {
            Reward = reward;
            TileAction = tileAction;
            IsVipAnimationEnabled = isVipAnimationEnabled;
        }
    }
}
