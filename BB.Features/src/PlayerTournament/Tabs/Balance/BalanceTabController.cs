/*
 * Drives the balance tab of the player tournament popup. It builds the tab view from the facade's
 * theme, inflow type and style configs, fills it with item values, the points still needed and a
 * countdown, then wires the view's buttons. OnInitialize must run before OnStart, because OnStart
 * subscribes to the view that OnInitialize creates and adds it to the canvas. OnStop undoes those
 * same steps, and OnDispose releases the view. The info button opens the paytable in a child view
 * context, while close and OK both bubble the same close-popup event.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.PlayerTournament.Common;
using ResourcePathResolver = BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Events;
using BB.Features.PlayerTournament.Popups.Paytable;
using BB.Features.PlayerTournament.Tabs.Balance.Views;

namespace BB.Features.PlayerTournament.Tabs.Balance
{
    public class BalanceTabController : ControllerBase
    {
        private readonly ITournamentViewFactory _tournamentViewFactory;
        private readonly ITournamentFacade _tournamentFacade;
        private readonly IOpenPlayerTournamentPaytableCommand _openPlayerTournamentPaytableCommand;
        private IBalanceTabView _view;

        public BalanceTabController(ITournamentViewFactory tournamentViewFactory,
            ITournamentFacade tournamentFacade,
            IOpenPlayerTournamentPaytableCommand openPlayerTournamentPaytableCommand)
        {
            _tournamentViewFactory = tournamentViewFactory;
            _tournamentFacade = tournamentFacade;
            _openPlayerTournamentPaytableCommand = openPlayerTournamentPaytableCommand;
        }

        protected override void OnInitialize()
        {
            _view = _tournamentViewFactory.CreateView<IBalanceTabView>(_tournamentFacade.ThemeId, _tournamentFacade.InflowType, _tournamentFacade.StyleConfigs);

            // Item values are shown for every inflow type except Bingos, where the view is told to
            // hide them instead.
            if(_tournamentFacade.InflowType != TournamentInflowType.Bingos)
            {
                _view.WithItemValuePoints(_tournamentFacade.ItemValuePoints);
            }
            else
            {
                _view.HideItemValues();
            }

            // The view gets the remaining gap rather than the raw score: with a threshold of 500
            // and 320 points it receives 180. The difference is passed on without clamping.
            _view.SetData(_tournamentFacade.PlayerThreshold - _tournamentFacade.PlayerPoints);

            // When a last-time-to-reach value is present, it is used as the timer source instead
            // of the tournament end date.
            if(_tournamentFacade.HasLastTimeToReach)
            {
                _view.SetTimer(ResourcePathResolver.TournamentTimerType.LastTimeToReach, _tournamentFacade.LastTimeToReach);
            }
            else
            {
                _view.SetTimer(ResourcePathResolver.TournamentTimerType.EndDate, _tournamentFacade.EndsIn);
            }
        }

        protected override void OnStart()
        {
            _view.InfoClicked += OnInfoClicked;
            _view.CloseClicked += OnCloseClicked;
            _view.OkClicked += OnOkClicked;

            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            _view.InfoClicked -= OnInfoClicked;
            _view.CloseClicked -= OnCloseClicked;
            _view.OkClicked -= OnOkClicked;

            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        private async void OnInfoClicked()
        {
            // The child context lives only until the paytable command's task completes, because
            // the using block disposes it after the await.
            using(var childViewContext = ViewContext.CreateChild())
            {
                await _openPlayerTournamentPaytableCommand.ExecuteAsync(this, childViewContext);
            }
        }

        private void OnCloseClicked()
        {
            DispatchBubblingEvent(CloseTournamentPopupEvent.Default);
        }

        private void OnOkClicked()
        {
            DispatchBubblingEvent(CloseTournamentPopupEvent.Default);
        }
    }
}
