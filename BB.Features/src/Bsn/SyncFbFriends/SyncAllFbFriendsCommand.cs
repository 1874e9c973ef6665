/*
 * Runs the consent step for syncing Facebook friends. It returns Cancelled unless the consent
 * phase is active. Otherwise it opens the sync popup controller as a child of the given
 * controller, in a child view context. When the popup completes, it dispatches a consent
 * notification and bubbles an event that opens the gift center inbox.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Bsn.Notifications.Models;
using BB.Features.Events;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.SocialNetwork.Friends.Models;
using Core;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Features.Bsn.SyncFbFriends
{
    public class SyncAllFbFriendsCommand : ISyncAllFbFriendsCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoSocialNetworkSettings _socialNetworkSettings;
        private readonly IBsnFriendsEventDispatcher _eventDispatcher;

        public SyncAllFbFriendsCommand([NotNull] ICreateControllerCommand createControllerCommand, [NotNull] IBingoSocialNetworkSettings socialNetworkSettings,
            [NotNull] IBsnFriendsEventDispatcher eventDispatcher)
        {
            _createControllerCommand = createControllerCommand;
            _socialNetworkSettings = socialNetworkSettings;
            _eventDispatcher = eventDispatcher;
        }

        public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, FriendsCenterSyncInfoModel model, IViewContext viewContext, CancellationToken token)
        {
            // The consent phase is false whenever the sync-friends phase flag is on, so this also
            // returns Cancelled in that case.
            if (!_socialNetworkSettings.IsConsentPhaseActive)
            {
                return OperationResult.Cancelled;
            }

            // The child context is disposed once the popup controller's result comes back.
            using (var childContext = viewContext.CreateChild())
            {
                var result = await _createControllerCommand.CreateAndAddControllerAsync<SyncAllFbFriendsPopupController, FriendsCenterSyncInfoModel, Unit>(controller, model,
                    null, null, childContext, cancellationToken: token);

                // Any result other than completed maps to Cancelled, and no notification or
                // gift-center event is sent.
                if (result.IsCompleted)
                {
                    _eventDispatcher.DispatchNotificationEvent(new BsnConsentNotificationModel());
                    controller.DispatchBubblingEvent(new OpenGiftCenterEvent(GiftCenter.GiftCenterOpeningParameters.Inbox));
                    return OperationResult.Completed;
                }

                return OperationResult.Cancelled;
            }
        }
    }
}
