/*
 * Runs the flow for syncing social-network friends. If the settings allow the sync phase, it
 * fetches candidate friends under a spinner overlay. During a cooldown it shows a sorry popup.
 * Otherwise it opens SyncFbFriendsPopupController and awaits the chosen user ids. A non-empty
 * selection is sent back through the same communication service under a second spinner, and a
 * completed sync dispatches a notification event carrying the number of synced friends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.Notifications.Models;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.Bsn.SyncFbFriends
{
    public class SyncFbFriendsCommand: ISyncFbFriendsCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoSocialNetworkSettings _socialNetworkSettings;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBsnFriendsEventDispatcher _bsnFriendsEventDispatcher;

        public SyncFbFriendsCommand(ICreateControllerCommand createControllerCommand, IBingoSocialNetworkSettings socialNetworkSettings,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService, IShowPopupCommand showPopupCommand, IOverlayFactory overlayFactory,
            IBsnFriendsEventDispatcher bsnFriendsEventDispatcher)
        {
            _createControllerCommand = createControllerCommand;
            _socialNetworkSettings = socialNetworkSettings;
            _friendsCommunicationService = friendsCommunicationService;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _bsnFriendsEventDispatcher = bsnFriendsEventDispatcher;
        }

        /// <summary>
        /// Returns the service's sync result only when a non-empty selection comes back from the
        /// popup. A disabled phase, a cancelled fetch, an active cooldown, a popup that did not
        /// complete or an empty selection all return Cancelled.
        /// </summary>
        public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            if (!_socialNetworkSettings.IsSyncFriendsPhaseEnabled)
            {
                return OperationResult.Cancelled;
            }

            // The child context is passed to the overlays, popups, controller and service calls of
            // this run, and the using block disposes it on every return path, including those
            // after an await.
            using (var childContext = viewContext.CreateChild())
            {
                OperationResult<FriendsToSyncModel> operationResult;

                // The spinner is disposed as soon as the fetch returns, so it is gone before
                // either popup opens.
                using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerOverlay))
                {
                    operationResult = await _friendsCommunicationService.GetFriendsToSyncAsync(childContext, token);
                }

                // A cancelled fetch ends the flow without showing any popup.
                if (operationResult.IsCancelled)
                {
                    return OperationResult.Cancelled;
                }

                // While a cooldown is reported, the user sees an explanation and the selection
                // list is never opened.
                if (operationResult.Result.IsCooldownActive)
                {
                    await _showPopupCommand.CreateAndShowPopupAsync<ISorryPopup, Unit>(childContext, token, SetupCooldownPopup, ShowingBehaviors.DefaultNoTapOutside);

                    return OperationResult.Cancelled;
                }

                // The list is built once and handed to the controller, which keeps these same
                // instances and flips their Selected flags in place.
                var friends = operationResult.Result.Friends.Select(x => new FriendToSyncViewModel(x, true)).ToList();

                // The controller completes with the ids of the friends that are selected in its
                // current, possibly search-filtered, list.
                var selectFriendsResult = await _createControllerCommand.CreateAndAddControllerAsync<SyncFbFriendsPopupController, List<FriendToSyncViewModel>, string[]>(
                    controller, friends, null, null, childContext, cancellationToken: token);

                // An empty selection is treated like a dismissal: no server call is made and
                // Cancelled is returned.
                if (selectFriendsResult.IsCompleted && selectFriendsResult.Result.Any())
                {
                    using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerOverlay))
                    {
                        return await SyncFriendsAsync(selectFriendsResult.Result, childContext, token);
                    }
                }

                return OperationResult.Cancelled;
            }
        }

        /// <summary>
        /// Sends the chosen ids and returns the service result unchanged. The notification count is
        /// the array length, so three chosen ids give an event carrying 3.
        /// </summary>
        private async Task<IOperationResult> SyncFriendsAsync(string[] friends, IViewContext childContext, CancellationToken token)
        {
            var result = await _friendsCommunicationService.SyncFriendsAsync(friends, childContext, token);

            if (result.IsCompleted)
            {
                _bsnFriendsEventDispatcher.DispatchNotificationEvent(new BsnSyncFriendNotificationModel(friends.Length));
            }

            return result;
        }


        /// <summary>
        /// Fills the cooldown popup with fixed English title, message and button text, and clears
        /// the subtitle.
        /// </summary>
        private static void SetupCooldownPopup(ISorryPopup popup)
        {
            popup.SetTitle("Request Being Processed");
            popup.SetSubTitle(string.Empty);
            popup.SetMessage("Your previous request is still being processed. Please try again later.");
            popup.SetButtonText("OK");
        }
    }
}
