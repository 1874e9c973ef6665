/*
 * Drives the player tournament popup: it creates the themed popup view, runs a start-up sequence
 * and swaps tab content by building one child controller per tab. On start it reports the open,
 * opens the paytable on a first visit, fires the featured popup-open trigger, activates the
 * facade's initial tab and then shows the popup. Tab switches and closes arrive as events and are
 * handed to the base class's tab and close routines, which call back into GetControllerBuilder for
 * each tab. Closing fires the featured popup-close trigger, and stopping reports the close.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameFeature;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.Commands;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Events;
using BB.Features.PlayerTournament.Popups.Paytable;
using BB.Features.PlayerTournament.Tabs;
using BB.Features.PlayerTournament.Tabs.Balance;
using BB.Features.PlayerTournament.Tabs.NonWinner;
using BB.Features.PlayerTournament.Tabs.Participants;
using BB.Features.PlayerTournament.Tabs.Won;
using BB.Features.PlayerTournament.Views;
using BB.UI.ShowingBehavior;
using Core.Utils;
using Monosyne;


namespace BB.Features.PlayerTournament.Controllers
{
    public class TournamentController : PopupMultiTabControllerWithResultBase<TournamentTab>
    {
        /// <summary>
        /// Opening context, used here only for the analytics report sent in OnStart; CityId
        /// defaults to null.
        /// </summary>
        public class Parameters
        {
            public readonly OpenPlayerTournamentSource Source;
            public readonly int? CityId;

            public Parameters( OpenPlayerTournamentSource source, int? cityId = default )
            {
                Source = source;
                CityId = cityId;
            }
        }

        /// <summary>
        /// Maps each tab to the controller type built for it; GetControllerBuilder indexes this
        /// directly, so a tab missing here throws KeyNotFoundException.
        /// </summary>
        private static readonly IDictionary<TournamentTab, Type> TabControllerTypes =
            new Dictionary<TournamentTab, Type>
            {
                [TournamentTab.Balance] = typeof( BalanceTabController ),
                [TournamentTab.Participants] = typeof( ParticipantsTabController ),
                [TournamentTab.Won] = typeof( WonTabController ),
                [TournamentTab.Lose] = typeof( LoseController ),
                [TournamentTab.LoseParticipant] = typeof( LoseParticipantController ),
                [TournamentTab.LoseThreshold] = typeof( LoseThresholdController )
            };

        /// <summary>
        /// Whether the back button closes the popup on each tab: only Balance and Participants
        /// allow it, the result tabs do not. It must hold the same keys as TabControllerTypes,
        /// since GetControllerBuilder reads both.
        /// </summary>
        private static readonly IDictionary<TournamentTab, bool> TabClosePopupEnabled =
            new Dictionary<TournamentTab, bool>
            {
                [TournamentTab.Balance] = true,
                [TournamentTab.Participants] = true,
                [TournamentTab.Won] = false,
                [TournamentTab.Lose] = false,
                [TournamentTab.LoseParticipant] = false,
                [TournamentTab.LoseThreshold] = false
            };

        private readonly Parameters _parameters;
        private readonly ITournamentViewFactory _tournamentViewFactory;
        private readonly ITournamentFacade _tournamentFacade;
        private readonly IControllerFactory _controllerFactory;
        private readonly IPlayerTournamentAnalytics _playerTournamentAnalytics;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IOpenPlayerTournamentPaytableCommand _openPlayerTournamentPaytableCommand;

        /// <summary>
        /// Created in the constructor rather than injected, and returned by every
        /// CreateShowingBehavior call, so all callers share this one instance.
        /// </summary>
        private readonly IShowingBehavior _showingBehavior;

        /// <summary>
        /// Null until OnInitialize runs; GetControllerBuilder, the show step in OnStart and
        /// OnDisposeInternal all use it, so they rely on initialization having happened first.
        /// </summary>
        private ITournamentPopupView _view;

        public TournamentController( Parameters parameters , ITournamentViewFactory tournamentViewFactory ,
                                     ITournamentFacade tournamentFacade , IControllerFactory controllerFactory , IShowPopupCommand showPopupCommand ,
                                     IPlayerTournamentAnalytics playerTournamentAnalytics ,
                                     IFeaturedTriggeringSystem featuredTriggeringSystem ,
                                     IOpenPlayerTournamentPaytableCommand openPlayerTournamentPaytableCommand )
            : base( showPopupCommand , new TournamentTabConfigurationsProvider() )
        {
            _parameters = parameters;
            _tournamentViewFactory = tournamentViewFactory;
            _tournamentFacade = tournamentFacade;
            _controllerFactory = controllerFactory;
            _playerTournamentAnalytics = playerTournamentAnalytics;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _openPlayerTournamentPaytableCommand = openPlayerTournamentPaytableCommand;
            _showingBehavior = new PlayerTournamentShowingBehavior();
        }


        #region lifecycle

        protected override void OnInitialize()
        {
            _view = _tournamentViewFactory.CreateView<ITournamentPopupView>( _tournamentFacade.ThemeId , _tournamentFacade.InflowType , _tournamentFacade.StyleConfigs );
        }

        /// <summary>
        /// Because this is async void, callers of OnStart do not wait for the flow, and its steps
        /// may finish after OnStart returns.
        /// </summary>
        protected override async void OnStart()
        {
            _playerTournamentAnalytics.ReportOpenPlayerTournament( _parameters.Source , _parameters.CityId );

            // The flow is bound to StopToken, and its steps are registered in order: the paytable
            // only when IsFirstOpen is true, then the featured trigger, then activation of the
            // initial tab, with StartShowPopup registered last.
            var flow = new Flow( StopToken , "StartTournamentFlow" );
            if ( _tournamentFacade.IsFirstOpen )
                flow.WithTask( () => _openPlayerTournamentPaytableCommand.ExecuteAsync( this ) );

            flow.WithTask( () => _featuredTriggeringSystem.TriggerAsync( PredefinedTriggeringParams.PlayerTournamentPopupOpen , this ) )
                .WithTask( () => ActivateTabAsync( _tournamentFacade.InitialTab ) )
                .WithVoid( () => StartShowPopup( _view ) );

            await flow.Run();
        }

        protected override void OnStop()
        {
            _playerTournamentAnalytics.ReportClosePlayerTournament();
        }

        protected override bool HandleEvent( IEvent e )
        {
            // Returning true marks the two tournament events as consumed; every other event falls
            // through to the base handler.
            switch ( e )
            {
                case CloseTournamentPopupEvent _:
                    // ClosePopupInternal is async void, so true is returned before the close
                    // finishes.
                    ClosePopupInternal();
                    return true;
                case SwitchTournamentTabEvent ev:
                    HandleSwitchTournamentTabEvent( ev );
                    return true;
            }

            return base.HandleEvent( e );
        }

        protected override IControllerBuilder GetControllerBuilder( TournamentTab tabKey , bool isInitial )
        {
            // None has no controller type, so it is rejected before any dictionary lookup.
            if ( tabKey == TournamentTab.None )
                throw new ArgumentOutOfRangeException( nameof( tabKey ) );

            // Set on every builder request, so the back-button rule follows whichever tab was
            // built most recently.
            _view.ShouldHandleBackButton = TabClosePopupEnabled[tabKey];

            // The Won tab goes into the view's reduced placeholder; every other tab uses the full
            // placeholder.
            var controllerBuilder = _controllerFactory.CreateExByType < ControllerBase >( TabControllerTypes[tabKey] )
                                                      .WithContext( ViewContext )
                                                      .WithCanvas( tabKey == TournamentTab.Won
                                                                           ? _view.ReducedPlaceholder
                                                                           : _view.Placeholder );

            return controllerBuilder;
        }

        protected override void OnDisposeInternal()
        {
            _view.Dispose();
        }

        #endregion

        protected override Task OnPopupClosingAsync()
        {
            // Returns the popup-close trigger task itself, without awaiting it here.
            return _featuredTriggeringSystem.TriggerAsync( PredefinedTriggeringParams.PlayerTournamentPopupClose , this );
        }

        protected override IShowingBehavior CreateShowingBehavior()
        {
            return _showingBehavior;
        }

        /// <summary>
        /// Lets the synchronous HandleEvent start the async close without waiting for it;
        /// HandleSwitchTournamentTabEvent does the same for tab activation.
        /// </summary>
        private async void ClosePopupInternal()
        {
            await ClosePopupAsync();
        }

        private async void HandleSwitchTournamentTabEvent( SwitchTournamentTabEvent ev )
        {
            await ActivatePopupTabAsync( ev.TournamentTab );
        }
    }
}
