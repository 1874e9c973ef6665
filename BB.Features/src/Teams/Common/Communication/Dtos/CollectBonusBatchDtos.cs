/*
 * Request and response bodies for collecting several bonuses in one call. The response enumerates
 * its collect results as reward DTOs and yields an empty sequence when collectResults is null.
 */
using System.Collections.Generic;
using BB.Features.Bonuses.Dto;
using BB.Features.Bonuses.Models;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using Core.Utils;

namespace BB.Features.Teams.Common.Communication.Dtos {
    internal class CollectBonusBatchRequest {
        public long[] bonusIds;
    }

    public class CollectBonusBatchResponse : TeamsErrorResponse, IDataEnumerator<RewardDto> {
        public RewardResultDto[] collectResults;

        public IEnumerable<RewardDto> Enumerate() {
            return collectResults?.ToRewardDtos() ?? Array<RewardDto>.Empty;
        }
    }
}
