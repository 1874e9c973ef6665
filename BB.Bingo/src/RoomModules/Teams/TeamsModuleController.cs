/*
 * Keeps the teams info provider's round summary in step with the session's current round. OnStart
 * listens for two room events. UserRoundStarting starts listening for round summary events, and
 * EndRoundOverlapsCompleted stops listening and clears the stored summary. A received summary is
 * stored only if its round id equals the session's current round id. OnStop removes all three
 * subscriptions and clears the summary, so stopping mid-round leaves nothing attached. If the
 * notifications feature is active, OnStart also creates the room notification controller, passing
 * this controller to the command.
 */
using System;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Teams.Common;
using BB.Bingo.RoomModules.Teams.Common.Communication.Services;
using BB.Bingo.RoomModules.Teams.Common.Models;
using BB.Bingo.RoomModules.Teams.Notifications;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Teams
{
    internal class TeamsModuleController : ModuleControllerBase
    {
        private readonly IBingoSession _bingoSession;
        private readonly ITeamsInfoProvider _teamsInfoProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly Features.Teams.Common.ITeamsSettings _teamsSettings;
        private readonly ICreateControllerCommand _createControllerCommand;

        public TeamsModuleController(
            IBingoSession bingoSession,
            ITeamsInfoProvider teamsInfoProvider,
            BingoEventAggregator bingoEventAggregator,
            ITeamsCommunicationService teamsCommunicationService,
            Features.Teams.Common.ITeamsSettings teamsSettings,
            ICreateControllerCommand createControllerCommand)
        {
            _teamsInfoProvider = teamsInfoProvider;
            _bingoEventAggregator = bingoEventAggregator;
            _teamsCommunicationService = teamsCommunicationService;
            _teamsSettings = teamsSettings;
            _createControllerCommand = createControllerCommand;
            _bingoSession = bingoSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.EndRoundOverlapsCompleted.Subscribe(OnEndRoundOverlapsCompleted);
            // The notification controller is created only when the feature setting is on at start
            // time, and it is not created again later if the setting changes.
            if (_teamsSettings.IsNotificationsFeatureActive)
            {
                _createControllerCommand.CreateAndAddController<TeamsRoomNotificationController>(this);
            }
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.EndRoundOverlapsCompleted.Unsubscribe(OnEndRoundOverlapsCompleted);
            // A round may have started without its overlaps completing, so the summary
            // subscription made in OnUserRoundStarting is removed here as well.
            _teamsCommunicationService.RoundSummaryEventReceived.Unsubscribe(OnRoundSummaryEventReceived);
            // Clearing here keeps a stale summary from surviving a stop and restart.
            _teamsInfoProvider.ResetRoundSummaryModel();
        }

        protected override void OnDispose()
        {
        }

        private void OnUserRoundStarting()
        {
            // The summary subscription is tied to the round: it is added when a user round starts
            // and removed in OnEndRoundOverlapsCompleted.
            _teamsCommunicationService.RoundSummaryEventReceived.Subscribe(OnRoundSummaryEventReceived);
        }

        private void OnEndRoundOverlapsCompleted()
        {
            _teamsCommunicationService.RoundSummaryEventReceived.Unsubscribe(OnRoundSummaryEventReceived);
            // Clearing after unsubscribing means no late summary can refill the model between the
            // two calls.
            _teamsInfoProvider.ResetRoundSummaryModel();
        }
        
        private void OnRoundSummaryEventReceived(TeamsRoundSummaryModel model)
        {
            // Summaries for other rounds are dropped, for example a summary with RoundId 41 that
            // arrives while the session is on round 42.
            if (_bingoSession.Round.Id == model.RoundId)
            {
                _teamsInfoProvider.SetRoundSummaryModel(model);
            }
        }
    }
}
