/*
 * Event that carries the result of a finished bingo room game, fixed at construction in a
 * read-only field.
 */
using BB.Bingo.City.Common.Results;
using BB.Controllers;

namespace BB.Bingo.Room.Common.Events
{
    internal class BingoRoomCompletedEvent : IEvent
    {
        public readonly BingoGameResultBase Result;

        public BingoRoomCompletedEvent(BingoGameResultBase result)
        {
            Result = result;
        }
    }
}
