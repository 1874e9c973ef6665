/*
 * Runs the tournament paytable popup. OnInitialize builds the view through the view factory from
 * the facade's theme, inflow type and style configs, then either fills or hides the item values.
 * OnStart reports the open, awaits the popup, and completes with Unit.Nothing. OnStop reports the
 * close, and OnDispose disposes the view. _view is assigned only in OnInitialize, so that must run
 * before OnStart or OnDispose use it.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Popups.Paytable.Views;
using Monosyne;

namespace BB.Features.PlayerTournament.Popups.Paytable.Controllers
{
    public class PaytableController: ControllerWithResultBase<Unit>
    {
        private readonly ITournamentViewFactory _tournamentViewFactory;
        private readonly ITournamentFacade _tournamentFacade;
        private readonly IPlayerTournamentAnalytics _playerTournamentAnalytics;
        private readonly IShowPopupCommand _showPopupCommand;

        private IPaytableView _view;

        public PaytableController(ITournamentViewFactory tournamentViewFactory,
            ITournamentFacade tournamentFacade,
            IPlayerTournamentAnalytics playerTournamentAnalytics,
            IShowPopupCommand showPopupCommand)
        {
            _tournamentViewFactory = tournamentViewFactory;
            _tournamentFacade = tournamentFacade;
            _playerTournamentAnalytics = playerTournamentAnalytics;
            _showPopupCommand = showPopupCommand;
        }
        
        protected override void OnInitialize()
        {
            _view = _tournamentViewFactory.CreateView<IPaytableView>(_tournamentFacade.ThemeId, 
                _tournamentFacade.InflowType, _tournamentFacade.StyleConfigs);
            
            // Bingos tournaments hide the item value section. Every other inflow type fills it,
            // which needs ItemValuePoints to hold the Small, Medium and Large keys.
            if (_tournamentFacade.InflowType != TournamentInflowType.Bingos)
            {
                _view.SetItemValuePoints(_tournamentFacade.ItemValuePoints);
            }
            else
            {
                _view.HideItemValues();
            }
        }

        /// <summary>
        /// Complete runs only after the task from ShowPopupAsync finishes. Because this method is
        /// async void, whoever calls OnStart does not wait for it.
        /// </summary>
        protected override async void OnStart()
        {
            _playerTournamentAnalytics.ReportOpenPlayerTournamentPaytable();
            
            // StopToken is passed in, so stopping the controller can end the show call.
            await _showPopupCommand.ShowPopupAsync(_view, ViewContext, StopToken,
                new PlayerTournamentShowingBehavior());
            
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _playerTournamentAnalytics.ReportClosePlayerTournamentPaytable();
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }
    }
}
