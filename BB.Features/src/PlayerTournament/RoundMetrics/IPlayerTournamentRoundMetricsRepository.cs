/*
 * Stores a round id and an optional round end time.
 */
using System;

namespace BB.Features.PlayerTournament.RoundMetrics
{
	public interface IPlayerTournamentRoundMetricsRepository
	{
		string RoundId { get; set; }
		DateTime? EndRoundTime { get; set; }
	}
}
