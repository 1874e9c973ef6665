/*
 * Pairs a tier number with its rewards array for the pre-round side widget.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFirePreRoundSideWidgetModel
    {
        public readonly int Tier;
        public readonly RewardModel[] Rewards;

        public CatchAndFirePreRoundSideWidgetModel(int tier, RewardModel[] rewards)
        {
            Tier = tier;
            Rewards = rewards;
        }
    }
}
