/*
 * Listens for messages of one fixed type and republishes each one as a teams round summary model.
 * The constructor subscribes straight away, so messages can arrive as soon as the service exists.
 * Each message is converted, raised on the public event, and then reported to analytics by its
 * round id. Dispose releases the stored subscriptions.
 */
using System;
using BB.Bingo.RoomModules.Teams.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Teams.Common.Communication.Services;
using BB.Bingo.RoomModules.Teams.Common.Models;
using BB.Features.Teams.Common.Analytics;
using BB.MonosyneExt;
using Core.Events;

namespace BB.Bingo.RoomModules.Teams.Common.Communication.Services
{
    public class TeamsCommunicationService : ITeamsCommunicationService, IDisposable
    {
        /// <summary>
        /// The message type key the listener matches for round summary messages.
        /// </summary>
        private const string DefaultMetricsRoundCompletedMessageType = "clans.roundProgress";
        private readonly BB.IxtalorMessaging.IIxtalorMessagingListener _messagingListener;
        private readonly ITeamsDataConverter _teamsDataConverter;
        private readonly ITeamsAnalytics _analytics;
        private System.IDisposable[] _subscriptions;

        public EventSource<TeamsRoundSummaryModel> RoundSummaryEventReceived { get; } =
            new EventSource<TeamsRoundSummaryModel>();

        public TeamsCommunicationService(BB.IxtalorMessaging.IIxtalorMessagingListener messagingListener,
            ITeamsDataConverter teamsDataConverter, ITeamsAnalytics analytics)
        {
            _messagingListener = messagingListener;
            _teamsDataConverter = teamsDataConverter;
            _analytics = analytics;

            // Subscribing here means the service needs no separate start call before it delivers
            // events.
            SubscribeOnMessages();
        }

        public void SubscribeOnMessages()
        {
            // The handles are kept in an array so Dispose can release all of them together.
            _subscriptions = new IDisposable[]
            {
                _messagingListener.Subscribe<TeamsRoundSummaryDto>(DefaultMetricsRoundCompletedMessageType,
                    RaiseRoundCompleted)
            };
        }

        private void RaiseRoundCompleted(TeamsRoundSummaryDto message)
        {
            // The converter produces the model, and both the event and analytics use that model
            // rather than the raw message.
            var model = _teamsDataConverter.ToRoundSummaryModel(message);
            RoundSummaryEventReceived.Raise(model);
            _analytics.SendTeamsRoundSummaryDataReceived(model.RoundId);
        }

        public void Dispose()
        {
            // This relies on the constructor having set _subscriptions through
            // SubscribeOnMessages.
            _subscriptions.DisposeAll();
        }
    }
}
