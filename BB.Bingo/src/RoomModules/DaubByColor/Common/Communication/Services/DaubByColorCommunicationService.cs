/*
 * Subscribes to five Daub By Color room messages, converts each payload to its model with the data
 * converter, and republishes it. The creature config goes out through a historical source and the
 * rest as plain events. The subscription array guards both subscribing and unsubscribing, so
 * either can be called more than once. Unsubscribing also clears the kept config.
 */
using System;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using Core.Events;

namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Services
{
    /// <summary>
    /// Turns the room's Daub By Color messages into model events through the data converter; the
    /// creature config is kept for late subscribers.
    /// </summary>
    internal class DaubByColorCommunicationService : IDaubByColorCommunicationService
    {
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IDaubByColorDataConverter _dataConverter;
        /// <summary>
        /// Null while not subscribed. A non-null value doubles as the subscribed flag for both
        /// SubscribeOnMessages and UnSubscribeOnMessages.
        /// </summary>
        private IDisposable[] _subscriptions;

        public DaubByColorCommunicationService(IBingoRoomCommunicationService bingoRoomCommunicationService,
            IDaubByColorDataConverter dataConverter)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _dataConverter = dataConverter;
        }

        public HistoricalEventSource<DaubByColorCreatureConfigModel> CreatureConfigReceived { get; } = new HistoricalEventSource<DaubByColorCreatureConfigModel>();

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers never throws
        /// a NullReferenceException.
        /// </summary>
        public event Action<DaubByColorCreatureProgressModel> CreatureProgressReceived = _ => { };
        public event Action<DaubByColorCreatureStateModel> CreatureStateReceived = _ => { };
        public event Action<DaubByColorCreatureReleaseModel> CreatureReleaseReceived = _ => { };
        public event Action<DaubByColorReleasedModifiersModel> ModifierReleaseReceived = _ => { };

        public void SubscribeOnMessages()
        {
            // Without this return, a second call would add duplicate subscriptions and lose the
            // handles of the first ones.
            if (_subscriptions != null)
            {
                return;
            }

            // Each handler converts once on arrival, so every subscriber of one event receives the
            // same model instance.
            _subscriptions = new[]
            {
                _bingoRoomCommunicationService.SubscribeOnMessage<DaubByColorCreatureConfigDto>(
                    dto => CreatureConfigReceived.Raise(_dataConverter.ConvertToCreatureConfigModel(dto)), MessagesConstants.DaubByColorCreatureConfig),
                _bingoRoomCommunicationService.SubscribeOnMessage<DaubByColorCreatureProgressDto>(
                    dto => CreatureProgressReceived(_dataConverter.ConvertToCreatureProgressModel(dto)), MessagesConstants.DaubByColorCreatureProgress),
                _bingoRoomCommunicationService.SubscribeOnMessage<DaubByColorCreatureStateDto>(
                    dto => CreatureStateReceived(_dataConverter.ConvertToCreatureStateModel(dto)), MessagesConstants.DaubByColorCreatureState),
                _bingoRoomCommunicationService.SubscribeOnMessage<DaubByColorCreatureReleaseDto>(
                    dto => CreatureReleaseReceived(_dataConverter.ConvertToCreatureReleaseModel(dto)), MessagesConstants.DaubByColorCreatureRelease),
                _bingoRoomCommunicationService.SubscribeOnMessage<DaubByColorModifierReleaseDto>(
                    dto => ModifierReleaseReceived(_dataConverter.ConvertToModifierReleaseModel(dto)), MessagesConstants.DaubByColorModifierRelease)
            };
        }

        public void UnSubscribeOnMessages()
        {
            if (_subscriptions == null)
            {
                return;
            }

            foreach (var subscription in _subscriptions)
            {
                subscription.Dispose();
            }
            // Reset to null so that a later SubscribeOnMessages subscribes again instead of
            // returning early.
            _subscriptions = null;
            // Cleared only here, so the last config stays available to new subscribers for as long
            // as messages are subscribed.
            CreatureConfigReceived.Clear();
        }
    }
}
