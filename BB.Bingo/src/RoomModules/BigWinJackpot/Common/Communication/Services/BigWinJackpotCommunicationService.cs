/*
 * Turns room messages into jackpot events. Start subscribes to the update and win messages. Each
 * update is cached, converted and raised as IndicatorModelUpdated; a win clears the cache and
 * raises JackpotWon. NotifyReady replays the cached update if there is one, or otherwise sends the
 * activation message to the room. Stop disposes the subscriptions that Start created, so Start
 * must run first.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Dto;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Utils;
using Core.Events;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Communication.Services
{
    internal class BigWinJackpotCommunicationService : IBigWinJackpotCommunicationService
    {
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IBigWinJackpotDataConverter _bigWinJackpotDataConverter;

        /// <summary>
        /// Created by Start and disposed by Stop; it is null until Start runs.
        /// </summary>
        private IDisposable[] _subscriptions;
        
        /// <summary>
        /// Holds the last update payload so that NotifyReady can replay it; a win resets it to
        /// null.
        /// </summary>
        private BigWinJackpotUpdateDataDto _cachedValue;

        public BigWinJackpotCommunicationService(
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IBigWinJackpotDataConverter bigWinJackpotDataConverter)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _bigWinJackpotDataConverter = bigWinJackpotDataConverter;

            IndicatorModelUpdated = new EventSource<BigWinJackpotIndicatorModel>();
            JackpotWon = new EventSource<BigWinJackpotWinModel>();
        }

        public EventSource<BigWinJackpotIndicatorModel> IndicatorModelUpdated { get; }
        public EventSource<BigWinJackpotWinModel> JackpotWon { get; }

        public void Stop()
        {
            _subscriptions.ForEach(s => s.Dispose());
        }

        public void Start()
        {
            _subscriptions = new[]
            {
                _bingoRoomCommunicationService.SubscribeOnMessage<BigWinJackpotUpdateDataDto>(
                    OnJackpotDataModelUpdate,
                    "BIG_WIN_JACKPOT_UPDATE"),
                _bingoRoomCommunicationService.SubscribeOnMessage<BigWinJackpotWinDataDto>(
                    OnJackpotWinDataModelReceived,
                    "BIG_WIN_JACKPOT_WIN")
            };
        }

        public void NotifyReady()
        {
            // Replays the cached update to listeners that became ready after it arrived, without
            // sending anything to the room.
            if (_cachedValue != null)
            {
                IndicatorModelUpdated.Raise(_bigWinJackpotDataConverter.ToBigWinJackpotIndicatorModel(_cachedValue));
                return;
            }
            _bingoRoomCommunicationService.Send("BIG_WIN_JACKPOT_ACTIVATED");
        }

        private void OnJackpotWinDataModelReceived(BigWinJackpotWinDataDto dto)
        {
            // After a win, a later NotifyReady sends the activation message rather than replaying
            // values from before the win.
            _cachedValue = null;
            JackpotWon.Raise(_bigWinJackpotDataConverter.ToBigWinJackpotWinModel(dto));
        }

        private void OnJackpotDataModelUpdate(BigWinJackpotUpdateDataDto dto)
        {
            _cachedValue = dto;

            var jackpotModel = _bigWinJackpotDataConverter.ToBigWinJackpotIndicatorModel(dto);

            IndicatorModelUpdated.Raise(jackpotModel);
        }
    }
}
