/*
 * Event carrying a bet position as BetIndex; it holds no bet data itself.
 */
using BB.Controllers;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Events
{
    public class ChangeBetEvent : IEvent
    {
        public readonly int BetIndex;
        
        public ChangeBetEvent(int betIndex)
        {
            BetIndex = betIndex;
        }        
    }
}
