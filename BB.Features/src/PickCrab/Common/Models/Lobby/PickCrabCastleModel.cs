/*
 * Describes one castle offered in the lobby: its number, which the lobby model's GetCastle matches
 * on, its price, and its jackpot rewards.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.PickCrab.Common.Models.Lobby
{
    internal class PickCrabCastleModel
    {
        public readonly int CastleNumber;
        public readonly int Price;
        public readonly RewardModel[] JackpotRewardViews;

        public PickCrabCastleModel(int castleNumber, int price, RewardModel[] jackpotRewardViews)
        {
            CastleNumber = castleNumber;
            Price = price;
            JackpotRewardViews = jackpotRewardViews;
        }
    }
}
