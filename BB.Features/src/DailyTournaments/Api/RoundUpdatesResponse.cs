/*
 * Tournaments returned by round updates; Enumerate flattens every tournament's rewards into one
 * lazily evaluated sequence, skips tournaments whose rewards are null, and yields nothing for a
 * null or empty list.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Utils;

namespace BB.Features.DailyTournaments.Api
{
	public class RoundUpdatesResponse : IDataEnumerator<RewardDto>
	{
		public TournamentDto[] tournaments;

		public IEnumerable<RewardDto> Enumerate()
		{
			if (!tournaments.IsNullOrEmpty())
			{
				return tournaments.Where(t => t.rewards != null).SelectMany(t => t.rewards);
			}

			return Enumerable.Empty<RewardDto>();
		}
	}
}
