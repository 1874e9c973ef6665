using System.Collections.Generic;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary
{
    /// <summary>
    /// What the tournament round summary shows: the total after the round, the points the round
    /// won, the rank before (Rank) and after (WinRank) it, and the won items.
    /// </summary>
    internal class TournamentSummaryModel
    {
        public readonly long TotalPoints;
        public readonly long WinPoints;
        public readonly long Rank;
        public readonly long WinRank;
        public readonly bool ShowRank;
        public readonly IReadOnlyCollection<PlayerTournamentProgressItemModel> Items;

        public TournamentSummaryModel(long totalPoints, long winPoints, long rank, long winRank, bool showRank,
            IReadOnlyCollection<PlayerTournamentProgressItemModel> items)
        {
            TotalPoints = totalPoints;
            WinPoints = winPoints;
            Rank = rank;
            WinRank = winRank;
            ShowRank = showRank;
            Items = items;
        }
    }
}
