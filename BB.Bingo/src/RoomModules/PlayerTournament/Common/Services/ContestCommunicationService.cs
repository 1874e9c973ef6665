/*
 * Listens for contest score update messages from the moment the service is constructed. Each
 * ContestScoreUpdateDto is converted to a ContestScoreUpdateModel by the converter and raised on
 * ScoreUpdateMessageReceived. The subscription handles are kept and disposed in Dispose, which
 * ends the listening.
 */
using System;
using BB.Bingo.RoomModules.PlayerTournament.Common.Models;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.IxtalorMessaging;
using BB.Utils;
using Core.Events;

namespace BB.Bingo.RoomModules.PlayerTournament.Common.Services
{
    internal class ContestCommunicationService : IContestCommunicationService, IDisposable
    {
        public EventSource<ContestScoreUpdateModel> ScoreUpdateMessageReceived { get; } = new EventSource<ContestScoreUpdateModel>();

        private readonly IIxtalorMessagingListener _ixtalorMessagingListener;
        private readonly IPlayerTournamentModuleDataConverter _converter;

        /// <summary>
        /// Filled in the constructor, so it is set before Dispose can run.
        /// </summary>
        private IDisposable[] _subscriptions;

        public ContestCommunicationService(IIxtalorMessagingListener ixtalorMessagingListener, IPlayerTournamentModuleDataConverter converter)
        {
            _ixtalorMessagingListener = ixtalorMessagingListener;
            _converter = converter;
            SubscribeOnMessages();
        }

        public void Dispose()
        {
            UnsubscribeFromMessages();
        }

        private void SubscribeOnMessages()
        {
            // The topic string must match the name the messaging listener delivers score updates
            // under; a different string means no updates arrive.
            _subscriptions = new IDisposable[]
            {
                _ixtalorMessagingListener.Subscribe<ContestScoreUpdateDto>("contest-board-service.score-update", ProcessContestScoreUpdate)
            };
        }

        private void UnsubscribeFromMessages()
        {
            // Disposes each handle returned by Subscribe.
            _subscriptions.ForEach(s => s.Dispose());
        }

        private void ProcessContestScoreUpdate(ContestScoreUpdateDto dto)
        {
            // Conversion happens on every message before raising, so handlers receive the module
            // model and never the DTO.
            var model = _converter.ToContestScoreUpdateModel(dto);
            ScoreUpdateMessageReceived.Raise(model);
        }
    }
}
