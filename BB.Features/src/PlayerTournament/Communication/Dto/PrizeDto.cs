/*
 * Prize tier for the ranks from start_rank to a nullable end_rank, with its rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class PrizeDto
    {
        public int start_rank;
        public int? end_rank;
        public RewardDto[] rewards;
        public string description;
    }
}
