/*
 * Shows the popup for a completed album item and finishes with Unit when the player continues, the
 * popup auto-closes, no popup can be built, or the animation wait is cancelled. OnStart asks the
 * view provider for the popup under a spinner overlay, wires the continue handler, sets the share
 * button and button text, starts showing the popup and plays its completion animation. The
 * continue handler closes the popup and shares the model's feed post when the popup asks for it,
 * then completes. OnStop unhooks the handler and closes the popup, and OnDispose releases it.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Albums.Common.CompletedItems.Providers;
using BB.Features.Albums.Common.CompletedItems.Views;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core.Utils;
using Monosyne;

namespace BB.Features.Albums.Common.CompletedItems.Controller
{
    /// <summary>
    /// Input for the controller: the completed item to show and viewer settings. Settings starts as
    /// a fresh instance, so it is non-null unless replaced.
    /// </summary>
    public class AlbumCompleteParameters
    {
        public CompletedItemModelBase Model;
        public AlbumCompletedItemsViewerSettings Settings = new AlbumCompletedItemsViewerSettings();
    }

    public class AlbumItemCompleteController : ControllerWithResultBase<Unit>
    {
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly ICompletedItemViewProvider _viewProvider;
        private readonly IOverlayFactory _overlayFactory;
        private readonly AlbumCompleteParameters _parameters;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly CompletedItemModelBase _model;
        private readonly AuthenticatedSession _authenticatedSession;
        private IAlbumItemCompletePopup _popup;

        public AlbumItemCompleteController(IFeedpostSharingCommand feedpostSharingCommand,
                                           ICompletedItemViewProvider viewProvider,
                                           AlbumCompleteParameters parameters,
                                           IOverlayFactory overlayFactory,
                                           IShowPopupCommand showPopupCommand,
                                           AuthenticatedSession authenticatedSession)
        {
            _feedpostSharingCommand = feedpostSharingCommand;
            _viewProvider = viewProvider;
            _overlayFactory = overlayFactory;
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _model = parameters.Model;
            _authenticatedSession = authenticatedSession;
        }

        protected override void OnInitialize()
        {
        }
        
        protected override async void OnStart()
        {
            // The using block limits the overlay to the view lookup, so it is disposed before the
            // popup is configured and shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                _popup = await _viewProvider.GetViewAsync(_model, StopToken);
            }

            // The provider returns null when the bundle download fails or creation does not
            // complete, so the controller completes at once with nothing shown.
            if (_popup == null)
            {
                Complete(Unit.Nothing);
                return;
            }
            _popup.ContinueButtonClicked += PopupOnContinueButtonClicked;
            SetShareButtonState();
            _popup.SetContinueButtonText(_parameters.Settings.CustomButtonText);
            // The show task is started here but awaited only at the end, so the completion
            // animation runs while the popup is being shown.
            var showPopupTask = _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, ShowingBehaviors.InvisibleSnapshot);
            try
            {
                // If this wait is cancelled through StopToken, the controller completes and skips
                // both the auto-close timer and the final await.
                await _popup.ShowCompleteAnimationAsync(_model).WithFastCancellation(StopToken);
            }
            catch (OperationCanceledException)
            {
                Complete(Unit.Nothing);
                return;
            }

            // The controller may have stopped during the animation; in that case it completes
            // without scheduling auto-close.
            if (!IsControllerAlive)
            {
                Complete(Unit.Nothing);
                return;
            }

            // A zero interval disables auto-close. Otherwise a one-shot timer driven by the
            // popup's frame pulse closes the popup and completes; for example, 3 seconds becomes
            // 3000 ms.
            if (_parameters.Settings.AutoCloseInterval != TimeSpan.Zero)
            {
                new GameTimer((float) _parameters.Settings.AutoCloseInterval.TotalMilliseconds, _popup.FramePulse, GameTimer.TimerMode.ElapseOnce)
                .Elapsed += () =>
                {
                    _popup.DoClose(Unit.Nothing);
                    Complete(Unit.Nothing);
                };
            }
            await showPopupTask;
        }
        
        protected override void OnStop()
        {
            // OnStop can run before the view lookup returns or after it returned null, so a
            // missing popup is ignored.
            if (_popup == null) 
                return;

            _popup.ContinueButtonClicked -= PopupOnContinueButtonClicked;
            _popup.DoClose(Unit.Nothing);
        }

        protected override void OnDispose()
        {
            _popup.DisposeIfNotNull();
        }

        /// <summary>
        /// The closing animation finishes before the popup is closed. NeedToShare is read after
        /// closing, and sharing finishes before the controller reports its result.
        /// </summary>
        private async void PopupOnContinueButtonClicked()
        {
            await _popup.PlayClosingAnimationAsync();
            _popup.DoClose(Unit.Nothing);

            if (_popup.NeedToShare)
            {
                await _feedpostSharingCommand.ExecuteAsync(this, _model.FeedpostModel);
            }

            Complete(Unit.Nothing);
        }

        private void SetShareButtonState()
        {
            // Hidden when the session cannot share or there is no feed post, and also when
            // settings turn it off; otherwise the button is left as the popup shows it.
            if (!_authenticatedSession.SupportsSharing || _model.FeedpostModel.IsEmpty)
            {
                _popup.HideShareButton();
                return;
            }

            if (!_parameters.Settings.ShowShareButton)
            {
                _popup.HideShareButton();
            }
        }
    }
}
