/*
 * Event carrying the RoundInfo of a bingo round, set once in the constructor and read-only
 * afterwards.
 */
using BB.Bingo.Room.Common.Communication.Models;
using BB.Controllers;

namespace BB.Bingo.City.Common.Events
{
    public class BingoGameStateChanged : IEvent
    {
        public readonly RoundInfo BingoRoundInfo;

        public BingoGameStateChanged(RoundInfo roundInfo)
        {
            BingoRoundInfo = roundInfo;
        }
    }
}
