/*
 * Result of saving a team: the team id and any granted rewards. The rewards are enumerated as
 * reward DTOs, and a null array yields an empty sequence instead of throwing.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using Core.Utils;

namespace BB.Features.Teams.Common.Communication.Dtos {
    public class SaveTeamResponse : TeamsErrorResponse, IDataEnumerator<RewardDto> {
        public string clanId;
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate() {
            return rewards ?? Array<RewardDto>.Empty;
        }
    }
}
