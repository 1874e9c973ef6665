/*
 * Rewards returned by reward processing, enumerable as RewardDto items.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using Core.Utils;

namespace BB.Features.PlayerTournament.Communication.Model
{
    public class TournamentProcessRewardsResponse : IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;

        /// <summary>
        /// A null rewards array gives the shared empty array rather than null.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() => rewards ?? Array<RewardDto>.Empty;
    }
}
