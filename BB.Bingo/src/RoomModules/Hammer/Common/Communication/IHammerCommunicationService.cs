/*
 * Exposes Hammer round starts as a HistoricalEventSource of round progress models, alongside calls
 * to subscribe to and unsubscribe from messages.
 */
using BB.Bingo.RoomModules.Hammer.Common.Models;
using Core.Events;

namespace BB.Bingo.RoomModules.Hammer.Common.Communication
{
    public interface IHammerCommunicationService
    {
        HistoricalEventSource<HammerRoundProgressModel> HammerRoundStarted { get; }
        void SubscribeOnMessages(); 
        void UnsubscribeFromMessages();
    }
}
