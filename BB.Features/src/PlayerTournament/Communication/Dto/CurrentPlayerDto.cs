/*
 * The current player's board entry, with extra reward arrays.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class CurrentPlayerDto : PlayerDto
    {
        public SkuRewardDto[] rewards;
        public SkuRewardDto[] winRewards;
    }
}
