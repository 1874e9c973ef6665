/*
 * Shows a popup view behind an invisible overlay and completes with Unit when the popup finishes
 * or a safe-close is requested. OnStart subscribes to SafeCloseRequested, awaits the popup with
 * the controller's stop token, and then completes. OnStop removes the subscription.
 */
namespace BB.Features.Video
{
    using BB.Assets;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.GameBehavior;
    using BB.UI;
    using Monosyne;

    public class VideoPopupController : ControllerWithResultBase
    {
        private readonly Parameters _parameters;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IGameBehaviorEventsProducer _gameBehaviorEventsProducer;
        private readonly IShowPopupCommand _showPopupCommand;

        public VideoPopupController(Parameters parameters, IOverlayFactory overlayFactory,
            IGameBehaviorEventsProducer gameBehaviorEventsProducer, IShowPopupCommand showPopupCommand)
        {
            _parameters = parameters;
            _overlayFactory = overlayFactory;
            _gameBehaviorEventsProducer = gameBehaviorEventsProducer;
            _showPopupCommand = showPopupCommand;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _gameBehaviorEventsProducer.SafeCloseRequested += OnSafeCloseRequested;

            // The overlay stays up while the popup is awaited and is disposed when the await
            // returns or throws.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _showPopupCommand.ShowPopupAsync(_parameters.Popup, ViewContext, StopToken,
                    UI.ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside);
            }

            // This is reached only when the awaited popup task ends without throwing.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _gameBehaviorEventsProducer.SafeCloseRequested -= OnSafeCloseRequested;
        }

        protected override void OnDispose()
        {
        }

        private void OnSafeCloseRequested()
        {
            // This completes the controller at once, without waiting for the popup; the popup's
            // await in OnStart still finishes later.
            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Carries the popup view to show, whose result type is Unit.
        /// </summary>
        public class Parameters
        {
            public readonly IContentViewWithResult<Unit> Popup;

            public Parameters(IContentViewWithResult<Unit> popup)
            {
                Popup = popup;
            }
        }
    }
}
