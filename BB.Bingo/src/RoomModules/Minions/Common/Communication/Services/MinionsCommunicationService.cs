/*
 * Bridges the bingo room messaging channel and the minion feature. The constructor subscribes to
 * four incoming message names, and each handler converts its DTO to a model through
 * IMinionsDataConverter and raises it on the matching event source. Outgoing confirmations are
 * built as request objects and sent under fixed message names. Dispose releases the four
 * subscription handles; until then every matching incoming message keeps raising events.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.Minions.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.Common.Models.Actions;
using BB.Utils;
using Core.Events;

namespace BB.Bingo.RoomModules.Minions.Common.Communication.Services {
    internal class MinionsCommunicationService : IMinionsCommunicationService, IDisposable {
        public HistoricalEventSource<MinionsProgressBarUpdateModel> ProgressBarUpdate { get; } =
            new HistoricalEventSource<MinionsProgressBarUpdateModel>();

        public HistoricalEventSource<MinionsCardConfigsModel> CardConfigsReceived { get; } =
            new HistoricalEventSource<MinionsCardConfigsModel>();

        public HistoricalEventSource<MinionsReleaseModel> CreatureReleased { get; } =
            new HistoricalEventSource<MinionsReleaseModel>();

        /// <summary>
        /// Unlike the three sources above, steps go through a plain EventSource rather than a
        /// HistoricalEventSource.
        /// </summary>
        public EventSource<MinionsStepModel> CreaturesStepReceived { get; } =
            new EventSource<MinionsStepModel>();

        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IMinionsDataConverter _minionsDataConverter;

        /// <summary>
        /// Filled once by SubscribeOnMessages with one handle per incoming message name, and walked
        /// by Dispose.
        /// </summary>
        private IDisposable[] _subscriptions;

        public MinionsCommunicationService(
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IMinionsDataConverter minionsDataConverter) {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _minionsDataConverter = minionsDataConverter;

            // Subscribing here means messages can be converted and raised as soon as the service
            // is constructed, before any consumer has attached to the event sources.
            SubscribeOnMessages();
        }

        public void SendCreatureReleaseConfirm(int cardId, int creatureId) {
            MinionsCreatureConfirmRequest request =
                new MinionsCreatureConfirmRequest {
                    cardId = cardId,
                    creatureId = creatureId
                };

            // Release and die confirmations use the same request type and fields, and differ only
            // in the message name they are sent under.
            _bingoRoomCommunicationService.Send("MINIONS_RELEASE_CONFIRM", request);
        }

        public void SendProgressBarUnlockConfirm(int cardId) {
            MinionsProgressBarUnlockConfirmRequest request =
                new MinionsProgressBarUnlockConfirmRequest {cardId = cardId};

            _bingoRoomCommunicationService.Send("MINIONS_PROGRESS_BAR_UNLOCK_CONFIRM", request);
        }

        public void SendCreatureDieConfirm(int cardId, int creatureId) {
            MinionsCreatureConfirmRequest request =
                new MinionsCreatureConfirmRequest {
                    cardId = cardId,
                    creatureId = creatureId
                };

            _bingoRoomCommunicationService.Send("MINIONS_DIE_CONFIRM", request);
        }

        /// <summary>
        /// The collect request extends the base confirm request with the cell index, so it carries
        /// all three values under one message.
        /// </summary>
        public void SendCollectConfirm(int cardId, int creatureId, int cellIndex) {
            MinionsCreatureCollectConfirmRequest request =
                new MinionsCreatureCollectConfirmRequest {cardId = cardId, creatureId = creatureId, cellIndex = cellIndex};

            _bingoRoomCommunicationService.Send("MINIONS_COLLECT_CONFIRM", request);
        }

        public void Dispose() {
            UnsubscribeFromMessages();
        }

        private void SubscribeOnMessages() {
            // Each handler converts before raising, so subscribers to the event sources only ever
            // receive models, never the raw DTOs.
            _subscriptions = new[] {
                _bingoRoomCommunicationService.SubscribeOnMessage<MinionsCardConfigsDto>(
                    p => CardConfigsReceived.Raise(_minionsDataConverter.ToCardConfigModel(p)),
                    "MINIONS_PROGRESS_BAR_CONFIG", false),
                _bingoRoomCommunicationService.SubscribeOnMessage<MinionsProgressBarUpdateDto>(
                    p => ProgressBarUpdate.Raise(_minionsDataConverter.ToProgressBarUpdateModel(p)),
                    "MINIONS_PROGRESS_BAR_UPDATE", false),
                _bingoRoomCommunicationService.SubscribeOnMessage<MinionsReleaseDto>(
                    p => CreatureReleased.Raise(_minionsDataConverter.ToReleaseModel(p)),
                    "MINIONS_RELEASE", false),
                _bingoRoomCommunicationService.SubscribeOnMessage<MinionsStepDto>(
                    p => CreaturesStepReceived.Raise(_minionsDataConverter.ToStepModel(p)),
                    "MINIONS_STEP", false),
            };
        }

        private void UnsubscribeFromMessages() {
            // Disposes every handle created in SubscribeOnMessages, stopping all four message
            // handlers.
            _subscriptions.ForEach(s => s.Dispose());
        }
    }
}
