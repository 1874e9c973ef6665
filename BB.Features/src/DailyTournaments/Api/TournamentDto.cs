/*
 * Tournament as the server sends it; TournamentModelFactory.Convert maps it, turning endDate
 * through ToDateTime and adding one minute, and setting HasReward only when hasRewards is true and
 * collectedRewards is false.
 */
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.User.Avatar.Dtos;
using BB.Utils;

namespace BB.Features.DailyTournaments.Api
{
    public class TournamentDto
    {
        public int roundsPlayed;
        public int id;
        public string name;
        public long endDate;
        public int interval;
        public RankingDto rankings;
        public RewardType scoreType;
        public Communication.Rewards.Dto.RewardDto[] rewards;
        public bool isClosed;
        public bool hasRewards;
        public bool collectedRewards;
        public string previousInstanceId;
        public string activeInstanceId;
    }
}
