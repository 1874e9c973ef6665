/*
 * Holds one contest score update: run and round ids, an optional rank, the score before and after,
 * and per-item tournament values. Every field is readonly and assigned once in the constructor.
 */
using System.Collections.Generic;
using BB.Features.PlayerTournament.Models;

namespace BB.Bingo.RoomModules.PlayerTournament.Common.Models
{
    internal class ContestScoreUpdateModel
    {
        public readonly string RunId;
        public readonly int? Rank;
        public readonly int PrevScore;
        public readonly int Score;
        public readonly string RoundId;
        /// <summary>
        /// Stores the list reference passed to the constructor; the constructor does not copy it.
        /// </summary>
        public readonly IReadOnlyList<PlayerTournamentItemModel> TournamentItemValues;

        public ContestScoreUpdateModel(
            string runId,
            int? rank,
            int prevScore,
            int score,
            string roundId,
            IReadOnlyList<PlayerTournamentItemModel> tournamentItemValues)
        {
            RunId = runId;
            Rank = rank;
            PrevScore = prevScore;
            Score = score;
            RoundId = roundId;
            TournamentItemValues = tournamentItemValues;
        }
    }
}
