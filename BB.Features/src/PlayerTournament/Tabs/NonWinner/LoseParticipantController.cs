/*
 * Shows a message tab with an Ok button to a player who lost. Pressing the button sends a loss
 * confirmation and switches the popup to the Participants tab. The view is built in OnInitialize,
 * subscribed and added to the Canvas in OnStart, unsubscribed and removed in OnStop, and disposed
 * in OnDispose.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Communication.Services;
using BB.Features.PlayerTournament.Events;
using BB.Features.PlayerTournament.Settings;
using BB.Features.PlayerTournament.Tabs.NonWinner.Views;

namespace BB.Features.PlayerTournament.Tabs.NonWinner
{
    public class LoseParticipantController : ControllerBase
    {
        private readonly ITournamentViewFactory _tournamentViewBuilder;
        private readonly ITournamentFacade _tournamentFacade;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly ITournamentCommunicationService _tournamentCommunicationService;
        private IMessageTabView _view;

        public LoseParticipantController(ITournamentViewFactory tournamentViewBuilder,
            ITournamentFacade tournamentFacade,
            IPlayerTournamentSettings playerTournamentSettings,
            ITournamentCommunicationService tournamentCommunicationService)
        {
            _tournamentViewBuilder = tournamentViewBuilder;
            _tournamentFacade = tournamentFacade;
            _playerTournamentSettings = playerTournamentSettings;
            _tournamentCommunicationService = tournamentCommunicationService;
        }

        protected override void OnInitialize()
        {
            // The view is created with the facade values current at initialization, and OnStart,
            // OnStop and OnDispose use it, so they need OnInitialize to have run first.
            _view = _tournamentViewBuilder
                .CreateView<IMessageTabView>(_tournamentFacade.ThemeId, _tournamentFacade.InflowType, _tournamentFacade.StyleConfigs)
                .WithButtonType(TournamentButtonType.Ok);
        }

        protected override void OnStart()
        {
            _view.ButtonClicked += OnButtonClicked;
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            _view.ButtonClicked -= OnButtonClicked;
            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        private void OnButtonClicked()
        {
            // SendConfirmLose is async void and hands control back here at its first await that
            // does not complete at once, so the tab switch below is dispatched without waiting for
            // ConfirmLossAsync to finish.
            SendConfirmLose();
            DispatchBubblingEvent(new SwitchTournamentTabEvent(TournamentTab.Participants));
        }

        private async void SendConfirmLose()
        {
            // When contests are disabled in the settings no confirmation is sent, but the button
            // still switches to the Participants tab.
            if (_playerTournamentSettings.IsContestsEnabled == false)
            {
                return;
            }
            await _tournamentCommunicationService.ConfirmLossAsync(_tournamentFacade.TournamentId, StopToken);
        }
    }
}
