/*
 * Extra entry result exposing its rewards through IDataEnumerator; a null rewards array yields an
 * empty sequence, the same as in RedeemPayoutResponse.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.DailyTournaments.Api
{
	public class RequestExtraTournamentEntryResponse : IDataEnumerator<RewardDto>
	{
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate()
        {
			return rewards ?? Enumerable.Empty<RewardDto>();
		}
	}
}
