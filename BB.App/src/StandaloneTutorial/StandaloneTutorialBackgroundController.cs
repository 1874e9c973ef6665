/*
 * Shows a standalone city view on this controller's canvas once the tutorial starts, and reports
 * the first rendered frame to monitoring and to the event stream. On first entry it runs the lobby
 * controller to its end before that; otherwise it goes straight on. It listens on the tutorial
 * event aggregator: a completed round shows a spinner overlay, and a completed round summary
 * releases it. Showing the city also completes the city-selection FTUE step, sends a preloader
 * impression and raises CitySelected.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Monitoring;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.App.StandaloneTutorial.Lobby;
using BB.App.StandaloneTutorial.View;
using Core.Events;
using EventStream;
using Monosyne;
using Monosyne.Scene.V3;
using JetBrains.Annotations;
using XLog;

namespace BB.App.StandaloneTutorial
{
    [UsedImplicitly]
    internal class StandaloneTutorialBackgroundController :
        ControllerBase
    {
        private readonly EventStream.IEventStream _eventStream;
        private readonly IUiFactory _uiFactory;
        private readonly StandaloneTutorialContext _context;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly StandaloneTutorialEventAggregator _eventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFtueInfoFacade _ftueInfoFacade;
        private readonly MonitoringEventAggregator _monitoringEventAggregator;
        
        /// <summary>
        /// Created once in OnInitialize, attached to Canvas in SelectCity, detached in OnStop and
        /// disposed in OnDispose.
        /// </summary>
        private IStandaloneCityView _standaloneCity;
        /// <summary>
        /// Handle of the spinner overlay shown by OnRoundCompleted. It is null when no overlay is
        /// up, which lets OnDispose skip it.
        /// </summary>
        private IDisposable _fadeDisposable;

        public StandaloneTutorialBackgroundController(
            EventStream.IEventStream eventStream,
            IUiFactory uiFactory,
            BB.App.StandaloneTutorial.Infrastructure.StandaloneTutorialContext context,
            IOverlayFactory overlayFactory,
            IFtueAnalytics ftueAnalytics,
            StandaloneTutorialEventAggregator eventAggregator,
            ICreateControllerCommand createControllerCommand,
            IFtueInfoFacade ftueInfoFacade,
            MonitoringEventAggregator monitoringEventAggregator)
        {
            _eventStream = eventStream;
            _uiFactory = uiFactory;
            _context = context;
            _overlayFactory = overlayFactory;
            _ftueAnalytics = ftueAnalytics;
            _eventAggregator = eventAggregator;
            _createControllerCommand = createControllerCommand;
            _ftueInfoFacade = ftueInfoFacade;
            _monitoringEventAggregator = monitoringEventAggregator;
        }

        protected override void OnInitialize()
        {
            _standaloneCity = _uiFactory.Create<IStandaloneCityView>();
        }

        /// <summary>
        /// The subscriptions are made before the lobby await, so round events raised while the
        /// lobby runs still reach this controller.
        /// </summary>
        protected override async void OnStart()
        {
            _eventAggregator.RoundCompleted.Subscribe(OnRoundCompleted);
            _eventAggregator.RoundSummaryCompleted.Subscribe(OnRoundSummaryCompleted);
            
            if (_context.IsFirstEntry)
            {
                // On first entry the first-frame report waits for the lobby to finish through
                // onFinished. The else branch reports straight away, so each path sends it once.
                await _createControllerCommand.CreateAndAddControllerAsync<StandaloneLobbyController, Unit>(
                    this,
                    onFinished: InstrumentFirstView,
                    viewContext: ViewContext,
                    canvas: Canvas,
                    stopToken: this.StopToken);
                // The controller may have stopped during the await. Returning here keeps the city
                // view off a canvas that OnStop has already cleared.
                if (IsControllerDead) return;
            }
            else
            {
                InstrumentFirstView();
            }

            SelectCity();
        }

        protected override void OnStop()
        {
            _eventAggregator.RoundCompleted.Unsubscribe(OnRoundCompleted);
            _eventAggregator.RoundSummaryCompleted.Unsubscribe(OnRoundSummaryCompleted);
            // Clear removes every CitySelected subscriber, not only ones added here; this
            // controller only raises that event.
            _eventAggregator.CitySelected.Clear();
            Canvas.RemoveChild(_standaloneCity);
        }

        protected override void OnDispose()
        {
            _standaloneCity.Dispose();
            _fadeDisposable?.Dispose();
        }

        /// <summary>
        /// AddOnce on the frame pulse defers the report to a single upcoming frame, so it follows
        /// actual drawing. The time is sent as float seconds since app start, for example 12.5.
        /// </summary>
        private void InstrumentFirstView() => Canvas.GetFramePulse().AddOnce(() =>
        {
            _monitoringEventAggregator.EventFired.Raise("TUTORIAL_FIRST_FRAME");
            // The returned task is not awaited.
            _eventStream.SendImmediatelyAsync(GeneratedEvents.TUTORIAL_FIRST_FRAME((float)Time.SinceAppStart.TotalSeconds));
        });

        private void OnRoundCompleted()
        {
            // A second call before the summary replaces the stored handle with the new overlay's.
            _fadeDisposable = _overlayFactory.Show(Canvas, OverlaySettings.SpinnerWithStaticFadeOverlay());
        }

        private void OnRoundSummaryCompleted()
        {
            // This relies on OnRoundCompleted having stored a handle first. Setting it to null
            // stops OnDispose from disposing it a second time.
            _fadeDisposable.Dispose();
            _fadeDisposable = null;
        }

        private void SelectCity()
        {
            // The view is attached before the step is completed and CitySelected is raised, so
            // listeners find it already on the canvas.
            Canvas.AddChild(_standaloneCity);
            _ftueInfoFacade.CompleteStep(FtueTutorialStep.CitySelection);
            _ftueAnalytics.SendCatalinaPreloaderImpression(isSlotPreloadSendedAfterPortal: true);
            _eventAggregator.CitySelected.Raise();
        }
    }
}
