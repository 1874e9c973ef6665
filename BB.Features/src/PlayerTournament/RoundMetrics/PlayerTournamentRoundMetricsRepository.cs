/*
 * Holds the current round id and an optional end-of-round time as mutable state for round-metrics
 * checks.
 */
using System;

namespace BB.Features.PlayerTournament.RoundMetrics
{
    public class PlayerTournamentRoundMetricsRepository : IPlayerTournamentRoundMetricsRepository
    {
        public string RoundId { get; set; }
        public DateTime? EndRoundTime { get; set; }
    }
}
