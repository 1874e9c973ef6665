/*
 * Shows a message tab with a ForSure-type button and closes the tournament popup when that button
 * is pressed. The view is built once in OnInitialize from the facade's theme, inflow type and
 * style configs. OnStart subscribes to its click and attaches it to the Canvas, OnStop undoes
 * both, and OnDispose disposes it.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Events;
using BB.Features.PlayerTournament.Tabs.NonWinner.Views;

namespace BB.Features.PlayerTournament.Tabs.NonWinner
{
    public class LoseController : ControllerBase
    {
        private readonly ITournamentViewFactory _tournamentViewBuilder;
        private readonly ITournamentFacade _tournamentFacade;
        private IMessageTabView _view;

        public LoseController(ITournamentViewFactory tournamentViewBuilder, ITournamentFacade tournamentFacade)
        {
            _tournamentViewBuilder = tournamentViewBuilder;
            _tournamentFacade = tournamentFacade;
        }

        protected override void OnInitialize()
        {
            // OnStart, OnStop and OnDispose all dereference _view, so OnInitialize has to run
            // before any of them.
            _view = _tournamentViewBuilder
                .CreateView<IMessageTabView>(_tournamentFacade.ThemeId, _tournamentFacade.InflowType, _tournamentFacade.StyleConfigs)
                .WithButtonType(TournamentButtonType.ForSure);
        }

        protected override void OnStart()
        {
            // Subscribing here and unsubscribing in OnStop ties click handling to the time the
            // view sits on the Canvas, so a stopped controller no longer reacts.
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
            DispatchBubblingEvent(CloseTournamentPopupEvent.Default);
        }
    }
}
