/*
 * Event with no payload; its type alone is the signal.
 */
using BB.Controllers;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Events
{
    public class HideRewardEvent : IEvent
    {
        
    }
}
