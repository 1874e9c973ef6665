/*
 * Holds read-only PvP state: the ticket count, the highest available arena id and an optional end
 * time.
 */
using System;

namespace BB.Bingo.RoomModules.Pvp.Common.Models
{
    internal class PvpGameData
    {
        public readonly int Tickets;
        public readonly int? MaxAvailableArenaId;
        public readonly DateTime? EndDateTime;

        public PvpGameData(int tickets, int? maxAvailableArenaId, DateTime? endDateTime)
        {
            Tickets = tickets;
            MaxAvailableArenaId = maxAvailableArenaId;
            EndDateTime = endDateTime;
        }

        /// <summary>
        /// A null end time never expires; otherwise the data counts as expired once Time.Now
        /// reaches EndDateTime.
        /// </summary>
        public bool IsExpired => EndDateTime != null && EndDateTime <= Time.Now;
    }
}
