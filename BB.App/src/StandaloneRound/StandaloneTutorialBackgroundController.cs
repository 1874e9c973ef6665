/*
 * Drives the background of the standalone tutorial. On a first entry it shows the lobby view and
 * waits for a city click. Otherwise it goes straight to the city view. Selecting the city swaps
 * the lobby for the city view and raises CitySelected on the shared event aggregator. Round events
 * from the same aggregator show a spinner fade overlay from round completion until the round
 * summary completes. Subscriptions made in OnStart are undone in OnStop, and the views and any
 * overlay still shown are freed in OnDispose.
 */
using System;
using BB.App.StandaloneRound.Infrastructure;
using BB.App.StandaloneRound.View;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.Models;
using EventStream;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneRound
{
    internal class StandaloneTutorialBackgroundController : ControllerBase
    {
        private readonly IEventStream _eventStream;
        private readonly IUiFactory _uiFactory;
        private readonly StandaloneTutorialContext _context;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly StandaloneTutorialEventAggregator _eventAggregator;
        private readonly IFtueInfoFacade _ftueInfoFacade;
        private IStandaloneLobbyView _standaloneLobby;
        private IStandaloneCityView _standaloneCity;
        /// <summary>
        /// Handle of the overlay shown between RoundCompleted and RoundSummaryCompleted; null while
        /// no overlay is shown.
        /// </summary>
        private IDisposable _fadeDisposable;

        public StandaloneTutorialBackgroundController(
            IEventStream eventStream,
            IUiFactory uiFactory,
            StandaloneTutorialContext context,
            IOverlayFactory overlayFactory,
            IFtueAnalytics ftueAnalytics,
            StandaloneTutorialEventAggregator eventAggregator,
            IFtueInfoFacade ftueInfoFacade)
        {
            _eventStream = eventStream;
            _uiFactory = uiFactory;
            _context = context;
            _overlayFactory = overlayFactory;
            _ftueAnalytics = ftueAnalytics;
            _eventAggregator = eventAggregator;
            _ftueInfoFacade = ftueInfoFacade;
        }

        protected override void OnInitialize()
        {
            _standaloneLobby = _uiFactory.Create<IStandaloneLobbyView>(true);
            _standaloneCity = _uiFactory.Create<IStandaloneCityView>(true);
        }

        protected override void OnStart()
        {
            _eventAggregator.RoundCompleted.Subscribe(OnRoundCompleted);
            _eventAggregator.RoundSummaryCompleted.Subscribe(OnRoundSummaryCompleted);
            _standaloneLobby.CityClicked += OnCityClicked;
            
            // On a first entry the player sees the lobby and must click the city. On later entries
            // SelectCity runs at once, which also raises CitySelected.
            if (_context.IsFirstEntry)
            {
                ShowLobby();
            }
            else
            {
                SelectCity();
            }
            
            // AddOnce runs the callback on a single frame pulse, so the event carries the seconds
            // since app start at the first frame after start.
            Canvas.GetFramePulse().AddOnce(() => _eventStream.SendImmediatelyAsync(GeneratedEvents.TUTORIAL_FIRST_FRAME((float)Time.SinceAppStart.TotalSeconds)));
        }

        protected override void OnStop()
        {
            _eventAggregator.RoundCompleted.Unsubscribe(OnRoundCompleted);
            _eventAggregator.RoundSummaryCompleted.Unsubscribe(OnRoundSummaryCompleted);
            _standaloneLobby.CityClicked -= OnCityClicked;
            // CitySelected is cleared here rather than unsubscribed, because this controller only
            // raises it and never subscribes to it.
            _eventAggregator.CitySelected.Clear();
            Canvas.RemoveChild(_standaloneLobby);
            Canvas.RemoveChild(_standaloneCity);
        }

        protected override void OnDispose()
        {
            _standaloneLobby.Dispose();
            _standaloneCity.Dispose();
            _fadeDisposable?.Dispose();
        }

        private void OnRoundCompleted()
        {
            // The handle is kept so that OnRoundSummaryCompleted, or OnDispose if the summary
            // never completes, can remove the overlay.
            _fadeDisposable = _overlayFactory.Show(Canvas, OverlaySettings.SpinnerWithStaticFadeOverlay(1f));
        }
        
        private void OnRoundSummaryCompleted()
        {
            // Expects RoundCompleted to have fired first so that a handle is set. Resetting it to
            // null keeps OnDispose from disposing it a second time.
            _fadeDisposable.Dispose();
            _fadeDisposable = null;
        }

        private void OnCityClicked()
        {
            _ftueAnalytics.SendMapCatalinaIntroClick();
            SelectCity();
        }

        private void SelectCity()
        {
            // Covers both paths: after a click the lobby is on the canvas, and on a repeat entry
            // it was never added.
            Canvas.RemoveChild(_standaloneLobby);
            Canvas.AddChild(_standaloneCity);
            _ftueAnalytics.SendCatalinaPreloaderImpression(true);
            _eventAggregator.CitySelected.Raise();
        }

        private void ShowLobby()
        {
            Canvas.AddChild(_standaloneLobby);
            // The lobby step is marked completed as soon as the lobby is shown, before any click.
            _ftueInfoFacade.CompleteStep(FtueTutorialStep.WinAFreeRoundLobby);
            _ftueAnalytics.SendMapCatalinaIntroImpression();
            // Segment A gets a tooltip on the lobby view, and every other segment gets a finger
            // pointing at the city.
            if (_ftueInfoFacade.Segment == FtueSegment.A)
            {
                _standaloneLobby.ShowImBlitzyTooltip();
            }
            else
            {
                _standaloneLobby.ShowFingerOverCity();
            }
        }
    }
}
