/*
 * Controls the bingo city preloader: a spinner overlay with a "Joining" text, plus a cancel button
 * placed into the room layout. OnInitialize creates the button view and registers it with the
 * screen tracker. OnStart shows the overlay, subscribes to the button and attaches the view to the
 * "cancel_button" node, and OnStop undoes those three steps. A click unsubscribes and bubbles a
 * LoadingCancelledEvent up to parent controllers.
 */
using System;
using BB.Assets;
using BB.Bingo.City.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Controllers;
using BB.Logging;
using BB.ScreenTracking;
using XLog;
using static BB.Controllers.OverlaySettings;

namespace BB.Bingo.City.Preloader
{
    internal class LoadingScreenController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LoadingScreenController), LogCategory.Bingo, null);

        private const string SpinnerTextFormat = "Joining {0}";

        private ICancelButtonView _cancelButtonView;

        private readonly CityLoaderParameters _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IScreenTracker _screenTracker;
        private readonly IOverlayFactory _overlayFactory;
        private IDisposable _overlay;
        private Monosyne.Scene.V3.ContainerNode _cancelButtonPlaceholder;

        public LoadingScreenController(
            CityLoaderParameters parameters,
            IUiFactory uiFactory,
            IOverlayFactory overlayFactory,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IScreenTracker screenTracker)
        {
            _parameters = parameters;
            _uiFactory = uiFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _screenTracker = screenTracker;
            _overlayFactory = overlayFactory;
        }

        protected override void OnInitialize()
        {
            _cancelButtonView = _uiFactory.Create<ICancelButtonView>(true);
            _screenTracker.AddScreen(_cancelButtonView, "BingoCityPreloader");
        }

        protected override void OnStart()
        {
            // For a CityName of "Blue Room", the overlay text is "Joining Blue Room".
            var spinnerHandle = string.Format(SpinnerTextFormat, _parameters.CityName);
            // The returned handle is kept so OnStop can dispose it, which removes the spinner.
            _overlay = _overlayFactory.Show(ViewContext, SpinnerOverlayWithTextWithoutTouchesHandle(spinnerHandle));

            _cancelButtonView.Button.Clicked += OnCancelButtonClicked;
            _cancelButtonPlaceholder = _bingoRoomLayoutView.GetNode<Monosyne.Scene.V3.ContainerNode>("cancel_button");
            _cancelButtonPlaceholder.AddChild(_cancelButtonView);
        }

        protected override void OnStop()
        {
            // OnStop assumes OnStart has run, because _cancelButtonPlaceholder and _overlay are
            // only set there.
            _cancelButtonView.Button.Clicked -= OnCancelButtonClicked;
            _cancelButtonPlaceholder.RemoveChild(_cancelButtonView);
            _overlay.Dispose();
        }

        protected override void OnDispose()
        {
        }

        private void OnCancelButtonClicked()
        {
            // Unsubscribing first means the event bubbles at most once per start, even on repeated
            // clicks. The later unsubscribe in OnStop then does nothing.
            _cancelButtonView.Button.Clicked -= OnCancelButtonClicked;

            Log.Info($"Cancel Button Clicked");
            DispatchBubblingEvent(LoadingCancelledEvent.Default);
        }
    }
}
