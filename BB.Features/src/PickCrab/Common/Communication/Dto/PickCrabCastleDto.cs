/*
 * Wire shape of one castle: its number, jackpot reward views and event-symbol cost.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.PickCrab.Common.Communication.Dto
{
    internal class PickCrabCastleDto
    {
        public int castleNumber;
        public RewardDto[] jackpotRewardViews;
        public int eventSymbolsCost;
    }
}
