/*
 * Shows the message tab for a player who did not reach the threshold. It builds a message view
 * from the facade's theme, inflow type and style configs, gives it the RightOn button, and closes
 * the tournament popup when that button is clicked. The view is created in OnInitialize,
 * subscribed and added to the canvas in OnStart, unhooked and removed in OnStop, and disposed in
 * OnDispose.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.PlayerTournament.Common;
using ResourcePathResolver = BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Events;
using BB.Features.PlayerTournament.Tabs.NonWinner.Views;

namespace BB.Features.PlayerTournament.Tabs.NonWinner
{
    public class LoseThresholdController : ControllerBase
    {
        private readonly ITournamentViewFactory _tournamentViewBuilder;
        private readonly ITournamentFacade _tournamentFacade;
        private IMessageTabView _view;

        public LoseThresholdController(ITournamentViewFactory tournamentViewBuilder,
            ITournamentFacade tournamentFacade)
        {
            _tournamentViewBuilder = tournamentViewBuilder;
            _tournamentFacade = tournamentFacade;
        }

        protected override void OnInitialize()
        {
            // WithButtonType returns the view itself, so the chained result stored in _view is the
            // same instance that was created.
            _view = _tournamentViewBuilder.CreateView<IMessageTabView>(_tournamentFacade.ThemeId, _tournamentFacade.InflowType, _tournamentFacade.StyleConfigs)
                .WithButtonType(ResourcePathResolver.TournamentButtonType.RightOn);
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
            DispatchBubblingEvent(CloseTournamentPopupEvent.Default);
        }
    }
}
