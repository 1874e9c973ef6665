/*
 * Describes one crab in a game: its number, whether it has been opened, whether it is a jackpot,
 * and the rewards shown for it.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.PickCrab.Common.Models.Game
{
    internal class PickCrabItemModel
    {
        public readonly int CrabNumber;
        public readonly bool IsOpened;
        public readonly bool IsJackpot;
        public readonly RewardModel[] RewardViews;

        public PickCrabItemModel(int crabNumber, bool isOpened, bool isJackpot, RewardModel[] rewardViews)
        {
            CrabNumber = crabNumber;
            IsOpened = isOpened;
            IsJackpot = isJackpot;
            RewardViews = rewardViews;
        }
    }
}
