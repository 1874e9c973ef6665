/*
 * Read-only result of one PvP round, holding the round id, the ticket totals before and after, and
 * the reward items.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Pvp.Common.Models
{
    internal class PvpRoundRewardsModel
    {
        public readonly string RoundId;
        public readonly int TicketsBeforeRound;
        public readonly int TicketsAfterRound;
        public readonly int TotalCollectedTickets;
        public readonly IReadOnlyCollection<PvpItemModel> Items;

        public PvpRoundRewardsModel(string roundId, int ticketsBeforeRound, int totalCollectedTickets,
            IReadOnlyCollection<PvpItemModel> items)
        {
            RoundId = roundId;
            TotalCollectedTickets = totalCollectedTickets;
            TicketsBeforeRound = ticketsBeforeRound;
            // Derived rather than passed in, and it must follow the TicketsBeforeRound assignment.
            // For example, 120 tickets before plus 35 collected gives 155 after.
            TicketsAfterRound = TicketsBeforeRound + TotalCollectedTickets;
            Items = items;
        }
    }
}
