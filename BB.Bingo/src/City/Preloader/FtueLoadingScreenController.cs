/*
 * FTUE loading screen. On start it shows a spinner overlay whose text is the city name, and sends
 * a preloader impression event with whether the where-to-play tutorial step is available. OnStop
 * disposes the overlay.
 */
using BB.Controllers;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using System;

namespace BB.Bingo.City.Preloader
{
    internal class FtueLoadingScreenController : ControllerBase
    {
        /// <summary>
        /// The city name fills the placeholder, so a city named "Paris" shows "Joining Paris".
        /// </summary>
        private const string SpinnerTextFormat = "Joining {0}";

        private readonly CityLoaderParameters _parameters;
        private readonly IOverlayFactory _overlayFactory;

        private readonly IFtueAnalytics _analytics;
        private readonly IFtueInfoFacade _infoFacade;
        private IDisposable _overlay;

        public FtueLoadingScreenController(
            CityLoaderParameters parameters,
            IOverlayFactory overlayFactory,
            IFtueAnalytics analytics,
            IFtueInfoFacade infoFacade)
        {
            _parameters = parameters;
            _overlayFactory = overlayFactory;
            _analytics = analytics;
            _infoFacade = infoFacade;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            var spinnerText = string.Format(SpinnerTextFormat, _parameters.CityName);
            // The overlay handle is kept so OnStop can dispose it; it is set only here.
            _overlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlayWithTextWithoutTouchesHandle(spinnerText));
            _analytics.SendCatalinaPreloaderImpression(
                _infoFacade.IsStepAvailable(FtueTutorialStep.WhereToPlayTutorial)
            );
        }

        protected override void OnStop()
        {
            // Disposing the handle from OnStart removes the spinner overlay.
            _overlay.Dispose();
        }

        protected override void OnDispose()
        {
        }
    }
}
