/*
 * Declares the daub-by-color message channel. After SubscribeOnMessages, incoming data arrives as
 * parsed models through one event source and four plain events, and UnSubscribeOnMessages is its
 * counterpart.
 */
using System;
using Core.Events;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;

namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Services
{
    internal interface IDaubByColorCommunicationService
    {
        /// <summary>
        /// Creature config is exposed as a HistoricalEventSource, not as a plain event like the
        /// four notifications below.
        /// </summary>
        HistoricalEventSource<DaubByColorCreatureConfigModel> CreatureConfigReceived { get; }

        event Action<DaubByColorCreatureProgressModel> CreatureProgressReceived;
        event Action<DaubByColorCreatureStateModel> CreatureStateReceived;
        event Action<DaubByColorCreatureReleaseModel> CreatureReleaseReceived;
        event Action<DaubByColorReleasedModifiersModel> ModifierReleaseReceived;

        void SubscribeOnMessages();
        void UnSubscribeOnMessages();
    }
}
