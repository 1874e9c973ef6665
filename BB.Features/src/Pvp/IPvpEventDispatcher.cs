/*
 * Gives tickets from a reward model, and exposes events for tickets added, with a reward event and
 * an int, and for the maximum available arena.
 */
using System;
using BB.Features.Models.Rewards;

namespace BB.Features.Pvp
{
    public interface IPvpEventDispatcher
    {
        event Action<RewardEvent, int> TicketsAdded;
        event Action<int> MaxAvailableArenaUpdated;

        void GiveTickets(RewardModel reward);
    }
}
