/*
 * Event carrying a room's game id, a flag for the extended refund flow, and an optional name that
 * stays null when it is omitted.
 */
using BB.Controllers;

namespace BB.Bingo.City.Common.Events
{
    public class BingoRoomInfoChanged : IEvent
    {
        public readonly bool IsExtendedRefundFlow;
        public readonly string GameId;
        public readonly string Name;

        public BingoRoomInfoChanged(bool isExtendedRefundFlow, string gameId, string name = null)
        {
            IsExtendedRefundFlow = isExtendedRefundFlow;
            GameId = gameId;
            Name = name;
        }
    }
}
