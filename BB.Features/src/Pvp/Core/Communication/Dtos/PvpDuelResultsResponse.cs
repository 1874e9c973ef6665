/*
 * Duel results payload: rewards, a feed post, a progress update, per-user stats, refunded game ids
 * and a nested lobby response in recompletionData. A lobby response can in turn hold more results
 * payloads as refunds.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpDuelResultsResponse
    {
        public RewardDto[] processedRewards;
        public RewardDto[] rewardSkins;
        public BragInfoDto feedpost;
        public PvpProgressUpdateDto personalProgressiveUpdate;
        public PvpDuelResultsUserDto[] users;
        public string[] refundGameIds;
        public PvpGetLobbyResponse recompletionData;
    }
}
