/*
 * Bundles a communication-service aggregator and a room aggregator behind one object that room
 * code can pass around.
 */
using BB.Bingo.City.Common.Results;
using BB.Bingo.Common;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomModules.CatchToCollect.Common.Models;
using BB.Bingo.RoomModules.DaubOMeter.Common.Models;
using BB.Controllers;
using Core.Events;
using XLog;

namespace BB.Bingo.Room.Common.Events
{
    internal class BingoEventAggregator
    {
        public BingoCommunicationServiceEventsAggregator Service => _service;
        public BingoRoomEventAggregator Room => _room;
        /// <summary>
        /// Each instance creates its own pair at construction and the getters always return these
        /// same objects, so every holder of one BingoEventAggregator shares the same subscriptions.
        /// </summary>
        private readonly BingoCommunicationServiceEventsAggregator _service = new BingoCommunicationServiceEventsAggregator();
        private readonly BingoRoomEventAggregator _room = new BingoRoomEventAggregator();
    }
}
