/*
 * Holds the input for a big win rack: the non-null reward to show and its text alignment, centred
 * unless changed.
 */
using JetBrains.Annotations;
using BB.Features.Models.Rewards;
using Monosyne.Renderers;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common.Models
{
    internal class BigWinRackParameters
    {
        [NotNull]
        public RewardModel Reward;

        public HAlignment RewardsTextAlignment = HAlignment.Center;

        public BigWinRackParameters(RewardModel reward)
        {
            Reward = reward;
        }
    }
}
