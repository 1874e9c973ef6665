/*
 * Groups the duel's communication events as public readonly event sources, one per kind of
 * message. Producers and subscribers share this one object.
 */
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using Core.Events;

namespace BB.Features.Pvp.Duel.Communication
{
    public class PvpDuelCommunicationServiceEventsAggregator
    {
        public readonly EventSource<PvpDuelStartDto> DuelStarted = new EventSource<PvpDuelStartDto>();
        public readonly EventSource<PvpDuelFinishDto> DuelFinished = new EventSource<PvpDuelFinishDto>();
        /// <summary>
        /// BallsReceived and CardUpdated are the only historical sources; every other field is a
        /// plain EventSource.
        /// </summary>
        public readonly HistoricalEventSource<PvpBallsDto> BallsReceived = new HistoricalEventSource<PvpBallsDto>();
        public readonly HistoricalEventSource<PvpCardDto> CardUpdated = new HistoricalEventSource<PvpCardDto>();
        /// <summary>
        /// These four bingo events share PvpBingoCalledDto and differ only in which source is
        /// raised.
        /// </summary>
        public readonly EventSource<PvpBingoCalledDto> BadBingoCalled =  new EventSource<PvpBingoCalledDto>();
        public readonly EventSource<PvpBingoCalledDto> GoodBingoCalled =  new EventSource<PvpBingoCalledDto>();
        public readonly EventSource<PvpBingoCalledDto> OpponentBingoCalled =  new EventSource<PvpBingoCalledDto>();
        public readonly EventSource<PvpBingoCalledDto> LateBingoCalled =  new EventSource<PvpBingoCalledDto>();
        /// <summary>
        /// The bad-daub freeze and the two warning events carry model types rather than DTOs.
        /// </summary>
        public readonly EventSource<PvpCardFrozenDataModel> BadDaubCardFrozen = new EventSource<PvpCardFrozenDataModel>();
        public readonly EventSource<PvpWarningDataModel> BadDaubWarningShowed = new EventSource<PvpWarningDataModel>();
        public readonly EventSource<PvpWarningDataModel> BadBingoWarningShowed = new EventSource<PvpWarningDataModel>();
    }
}
