/*
 * Groups the room's communication-service messages into one object of public, read-only event
 * sources, one per kind of message, each typed by the data model it carries. A producer raises a
 * message by firing the matching field, and consumers subscribe to that same field, so both sides
 * only need a shared reference to this object. Room stats, room updates, round state, round timer,
 * balls and the DaubOMeter round start use HistoricalEventSource, while the other 22 sources are
 * plain EventSource.
 */
using BB.Bingo.City.Common.Results;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomModules.CatchToCollect.Common.Models;
using BB.Bingo.RoomModules.DaubOMeter.Common.Models;
using BB.Controllers;
using Core.Events;

namespace BB.Bingo.Room.Common.Events
{
    public class BingoCommunicationServiceEventsAggregator
    {
        /// <summary>
        /// Being readonly, every field keeps the same source instance for the aggregator's
        /// lifetime, so subscriptions made early stay attached to whatever fires later.
        /// </summary>
        public readonly HistoricalEventSource<BingoRoomStatsDataModel> RoundStatsUpdated = new HistoricalEventSource<BingoRoomStatsDataModel>();
        public readonly HistoricalEventSource<BingoRoomUpdateDataModel> RoomUpdated = new HistoricalEventSource<BingoRoomUpdateDataModel>();
        public readonly HistoricalEventSource<BingoRoundStateDataModel> RoundStateChanged = new HistoricalEventSource<BingoRoundStateDataModel>();
        public readonly HistoricalEventSource<BingoRoundTimerDataModel> RoundTimerUpdated = new HistoricalEventSource<BingoRoundTimerDataModel>();
        public readonly HistoricalEventSource<BingoBallsDataModel> BallsReceived = new HistoricalEventSource<BingoBallsDataModel>();
        /// <summary>
        /// The five call-result sources share BingoCallResultDataModel, so a handler tells a bad,
        /// good, late, surpassed or cancelled call apart only by which source fired, not by the
        /// payload type.
        /// </summary>
        public readonly EventSource<BingoCallResultDataModel> BadBingoCalled = new EventSource<BingoCallResultDataModel>();
        public readonly EventSource<BingoCallResultDataModel> GoodBingoCalled = new EventSource<BingoCallResultDataModel>();
        public readonly EventSource<BingoCallResultDataModel> LateBingoCalled = new EventSource<BingoCallResultDataModel>();
        public readonly EventSource<BingoCallResultDataModel> SurpassedBingoCalled = new EventSource<BingoCallResultDataModel>();
        public readonly EventSource<BingoCallResultDataModel> CancelBingoCalled = new EventSource<BingoCallResultDataModel>();
        public readonly EventSource<BingoPowerupsDataModel> PowerupsUpdated = new EventSource<BingoPowerupsDataModel>();
        /// <summary>
        /// UserWon, UserLeftRoom and UserJoinRoom all carry BingoUserDataModel, and UserJoinedRound
        /// and UserQuit share BingoQueuedUserDataModel, while UserQueued carries
        /// BingoRoundUpdateDataModel instead.
        /// </summary>
        public readonly EventSource<BingoUserDataModel> UserWon = new EventSource<BingoUserDataModel>();
        public readonly EventSource<BingoQueuedUserDataModel> UserJoinedRound = new EventSource<BingoQueuedUserDataModel>();
        public readonly EventSource<BingoUserGrantedDataModel> UserGranted = new EventSource<BingoUserGrantedDataModel>();
        public readonly EventSource<BingoRoundUpdateDataModel> UserQueued = new EventSource<BingoRoundUpdateDataModel>();
        public readonly EventSource<BingoQueuedUserDataModel> UserQuit = new EventSource<BingoQueuedUserDataModel>();
        public readonly EventSource<BingoUserDataModel> UserLeftRoom = new EventSource<BingoUserDataModel>();
        public readonly EventSource<BingoUserDataModel> UserJoinRoom = new EventSource<BingoUserDataModel>();
        public readonly EventSource<BingoRoomErrorDataModel> BingoRoomErrorOccurred = new EventSource<BingoRoomErrorDataModel>();
        public readonly EventSource<CatchToCollectDataModel> CatchToCollectDataUpdated = new EventSource<CatchToCollectDataModel>();
        /// <summary>
        /// Unlike the module source just above it, this one is a HistoricalEventSource, like the
        /// room and round sources at the top.
        /// </summary>
        public readonly HistoricalEventSource<DaubOMeterDataModel> DaubOMeterRoundStarted = new HistoricalEventSource<DaubOMeterDataModel>();
        public readonly EventSource<CardFreezeDataModel> CardFreezeCalled = new EventSource<CardFreezeDataModel>();
        /// <summary>
        /// Both user round sources carry BingoRoundDataModel, so a received configuration and a
        /// later update are told apart only by the source.
        /// </summary>
        public readonly EventSource<BingoRoundDataModel> UserRoundConfigReceived = new EventSource<BingoRoundDataModel>();
        public readonly EventSource<BingoRoundDataModel> UserRoundUpdated = new EventSource<BingoRoundDataModel>();
        public readonly EventSource<BingoRewardsDataModel> UserRoundEnded = new EventSource<BingoRewardsDataModel>();
        public readonly EventSource<RoomReloadModel> RoomReloadRequired = new EventSource<RoomReloadModel>();
        public readonly EventSource<BingoModel> BingoCardReceived = new EventSource<BingoModel>();
        public readonly EventSource<BingoRoundFreezeDataModel> RoundFreezeStarted = new EventSource<BingoRoundFreezeDataModel>();
    }
}
