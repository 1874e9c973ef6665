/*
 * Drives the Facebook-friends consent popup and reports the outcome to its caller through Complete
 * or Cancel. On start it creates the popup, with or without a timer depending on the model, wires
 * its sync and shown events, and shows it. Clicking sync sends analytics, shows a spinner overlay
 * while consent is sent, and closes the popup on success. OnStop unhooks and disposes the popup if
 * it was ever created.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.SyncFbFriends.Infrastructure;
using BB.Features.Bsn.SyncFbFriends.Views;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Utils;
using Monosyne;

namespace BB.Features.Bsn.SyncFbFriends
{
    public class SyncAllFbFriendsPopupController : ControllerWithResultBase
    {
        private readonly FriendsCenterSyncInfoModel _parameters;
        private readonly ISyncFbFriendsPathProvider _pathProvider;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        /// <summary>
        /// Null until OnStart has created the popup, which is why OnStop checks it.
        /// </summary>
        private ISyncAllFbFriendsPopup _popup;

        public SyncAllFbFriendsPopupController(FriendsCenterSyncInfoModel parameters, ISyncFbFriendsPathProvider pathProvider,
            IShowPopupCommand showPopupCommand,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService, IOverlayFactory overlayFactory,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics)
        {
            _parameters = parameters;
            _pathProvider = pathProvider;
            _showPopupCommand = showPopupCommand;
            _friendsCommunicationService = friendsCommunicationService;
            _overlayFactory = overlayFactory;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var popup = await CreatePopupAsync();
            // A cancelled creation ends the controller before _popup is set, so OnStop has nothing
            // to unhook or dispose.
            if (popup.IsCancelled)
            {
                Cancel();
                return;
            }

            _popup = popup.Result;
            if (_parameters.HasTimer)
            {
                // The timer component is attached only for models with a timer, matching the timer
                // popup path chosen in CreatePopupAsync.
                _popup.SetComponent(GetTimerComponent);
            }

            _popup.SyncClicked += OnSyncClicked;
            _popup.Shown += OnShown;

            // Waits until the popup closes. Only a completed result becomes Complete with
            // Unit.Nothing, and anything else becomes Cancel.
            var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken);
            if (result.IsCompleted)
            {
                Complete(Unit.Nothing);
            }
            else
            {
                Cancel();
            }
        }

        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.SyncClicked -= OnSyncClicked;
                _popup.Shown -= OnShown;
                _popup.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        private Task<Core.OperationResult<ISyncAllFbFriendsPopup>> CreatePopupAsync()
        {
            // HasTimer selects between the two popup paths.
            var popupPath = _parameters.HasTimer ? _pathProvider.GetConsentPopupWithTimer() : _pathProvider.GetConsentPopupPath();
            return _showPopupCommand.CreatePopupAsync<ISyncAllFbFriendsPopup, Unit>(popupPath, ViewContext, StopToken).ThenDisposeResultIfCancelledAsync(StopToken);
        }

        /// <summary>
        /// Runs as a fire-and-forget event handler. If sending consent does not complete, the popup
        /// stays open. The overlay and child context are disposed after the request returns either
        /// way.
        /// </summary>
        private async void OnSyncClicked()
        {
            _bingoSocialRelationsAnalytics.SendConsentButtonClicked();
            using (var childContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var result = await _friendsCommunicationService.SendConsentAsync(childContext, StopToken);
                if (result.IsCompleted)
                {
                    _popup.DoClose(Unit.Nothing);
                }
            }
        }

        private void OnShown()
        {
            _bingoSocialRelationsAnalytics.OpenConsentPopupImpression();
        }

        private SyncAllFbFriendsTimerComponent GetTimerComponent(Monosyne.Scene.V3.AbstractNode node)
        {
            var timerComponent = new SyncAllFbFriendsTimerComponent(node);
            // Counts down to the model's ExpirationTime.
            timerComponent.SetupTimer(_parameters.ExpirationTime, true);

            return timerComponent;
        }
    }
}
