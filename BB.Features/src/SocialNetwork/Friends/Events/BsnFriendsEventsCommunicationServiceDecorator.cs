/*
 * Wraps another friends communication service, forwards every call to it, and reports the
 * friend-state changes that succeed. Invite, accept, decline and unfriend calls go through
 * DecorateAsync. It awaits the wrapped call and then, only when the result is completed, calls the
 * matching dispatcher method with the same userId. The event therefore always follows the
 * operation and never precedes it. A result that is not completed is returned unchanged and
 * dispatches nothing. All the other calls are direct pass-throughs that never touch the
 * dispatcher.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Models;
using Core;

namespace BB.Features.SocialNetwork.Friends.Events
{
    internal class
        BsnFriendsEventsCommunicationServiceDecorator : ISocialNetworkFriendsCommunicationService
    {
        /// <summary>
        /// Receives every call; this class adds no behaviour of its own except event dispatch.
        /// </summary>
        private readonly ISocialNetworkFriendsCommunicationService _decoratedService;
        /// <summary>
        /// Used only inside DecorateAsync, after the wrapped call has returned a completed result.
        /// </summary>
        private readonly IBsnFriendsEventDispatcher _bsnFriendsEventDispatcher;

        public BsnFriendsEventsCommunicationServiceDecorator(
            ISocialNetworkFriendsCommunicationService decoratedService,
            IBsnFriendsEventDispatcher bsnFriendsEventDispatcher)
        {
            _decoratedService = decoratedService;
            _bsnFriendsEventDispatcher = bsnFriendsEventDispatcher;
        }

        /// <summary>
        /// For example, if the wrapped call returns a result with IsCompleted true,
        /// DispatchInvitationSentEvent(userId) runs before the result is returned. With IsCompleted
        /// false, the same result comes back with no event.
        /// </summary>
        public Task<IOperationResult> CreateInvitationAsync(string userId, string source, IViewContext viewContext,
            CancellationToken token)
        {
            return DecorateAsync(x => x.CreateInvitationAsync(userId, source, viewContext, token),
                x => { x.DispatchInvitationSentEvent(userId); });
        }

        public Task<IOperationResult> AcceptInvitationAsync(string userId, string source, IViewContext viewContext,
            CancellationToken token)
        {
            return DecorateAsync(x => x.AcceptInvitationAsync(userId, source, viewContext, token),
                x => { x.DispatchFriendAddedEvent(userId); });
        }

        /// <summary>
        /// This overload has no source, yet it dispatches the same friend-added event as the
        /// overload above, so listeners see no difference between the two.
        /// </summary>
        public Task<IOperationResult> AcceptInvitationAsync(string userId, IViewContext viewContext,
            CancellationToken token)
        {
            return DecorateAsync(x => x.AcceptInvitationAsync(userId, viewContext, token),
                x => { x.DispatchFriendAddedEvent(userId); });
        }

        public Task<IOperationResult> DeclineInvitationAsync(string userId, string source, IViewContext viewContext,
            CancellationToken token)
        {
            return DecorateAsync(x => x.DeclineInvitationAsync(userId, source, viewContext, token),
                x => { x.DispatchInvitationDeclinedEvent(userId); });
        }

        /// <summary>
        /// Both decline overloads map to DispatchInvitationDeclinedEvent. The source argument only
        /// reaches the wrapped service and never the event.
        /// </summary>
        public Task<IOperationResult> DeclineInvitationAsync(string userId, IViewContext viewContext,
            CancellationToken token)
        {
            return DecorateAsync(x => x.DeclineInvitationAsync(userId, viewContext, token),
                x => { x.DispatchInvitationDeclinedEvent(userId); });
        }

        public Task<IOperationResult> UnfriendUserAsync(string userId, string source, IViewContext viewContext,
            CancellationToken token)
        {
            return DecorateAsync(x => x.UnfriendUserAsync(userId, source, viewContext, token),
                x => { x.DispatchUnfriendedEvent(userId); });
        }

        /// <summary>
        /// Like the other overload, this passes only userId to the dispatcher.
        /// </summary>
        public Task<IOperationResult> UnfriendUserAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return DecorateAsync(x => x.UnfriendUserAsync(userId, viewContext, token),
                x => { x.DispatchUnfriendedEvent(userId); });
        }

        /// <summary>
        /// From here on, calls go straight to the wrapped service and fire no event, whatever their
        /// result.
        /// </summary>
        public Task<IOperationResult> ViewUserInvitationsAsync(IViewContext viewContext, CancellationToken token) =>
            _decoratedService.ViewUserInvitationsAsync(viewContext, token);

        public Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, IViewContext viewContext,
            CancellationToken token) => _decoratedService.GetUserDataAsync(userId, viewContext, token);

        public Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, string source,
                IViewContext viewContext,
                CancellationToken token) =>
            _decoratedService.GetUserDataAsync(userId, source, viewContext, token);

        public Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsAsync(IViewContext viewContext, int size,
            int offset, CancellationToken token) => _decoratedService.GetFriendsAsync(viewContext, size, offset, token);
        
        public Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsV2Async(IViewContext viewContext, int size,
            int offset, string name, CancellationToken token) => _decoratedService.GetFriendsV2Async(viewContext, size, offset, name, token);

        public Task<OperationResult<FriendsCenterInvitationsData>> GetPendingInvitationsAsync(
            IViewContext viewContext, CancellationToken token) =>
            _decoratedService.GetPendingInvitationsAsync(viewContext, token);

        public Task<IOperationResult> SendConsentAsync(IViewContext viewContext, CancellationToken token) =>
            _decoratedService.SendConsentAsync(viewContext, token);

        public Task<OperationResult<FriendsCenterSyncInfoModel>> GetSyncInfoAsync(IViewContext viewContext,
            CancellationToken token) => _decoratedService.GetSyncInfoAsync(viewContext, token);

        public Task<OperationResult<FriendCenterSyncCountModel>> GetFriendsToSyncCountAsync(CancellationToken token) =>
            _decoratedService.GetFriendsToSyncCountAsync(token);

        public Task<OperationResult<global::BB.Features.Bsn.SyncFbFriends.Models.FriendsToSyncModel>>
            GetFriendsToSyncAsync(IViewContext viewContext, CancellationToken token) =>
            _decoratedService.GetFriendsToSyncAsync(viewContext, token);

        /// <summary>
        /// Forwarded as is: a successful friend sync dispatches nothing here, unlike the invitation
        /// and unfriend calls above.
        /// </summary>
        public Task<IOperationResult> SyncFriendsAsync(string[] userIds, IViewContext viewContext,
            CancellationToken token) =>
            _decoratedService.SyncFriendsAsync(userIds, viewContext, token);

        public Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryAsync(string userId,
            IViewContext viewContext, CancellationToken token) =>
            _decoratedService.GetInventoryAsync(userId, viewContext, token);
        
        public Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryV2Async(string userId,
            IViewContext viewContext, CancellationToken token) =>
            _decoratedService.GetInventoryV2Async(userId, viewContext, token);


        public Task<OperationResult<FriendsCenterMapJoinFriendModel>> GetFriendsCenterMapJoinDataAsync(
            CancellationToken token) => _decoratedService.GetFriendsCenterMapJoinDataAsync(token);

        public Task<IOperationResult> SendMapJoinTooltipViewedAsync(CancellationToken token) =>
            _decoratedService.SendMapJoinTooltipViewedAsync(token);

        /// <summary>
        /// Each public mutating method supplies two lambdas: one that takes the wrapped service and
        /// runs its call, and one that takes the dispatcher and fires its event. This keeps the
        /// await and the completion check in one place.
        /// </summary>
        private async Task<IOperationResult> DecorateAsync(
            System.Func<ISocialNetworkFriendsCommunicationService, Task<IOperationResult>>
                decoratedFunc, System.Action<IBsnFriendsEventDispatcher> dispatchEventAction)
        {
            // If the wrapped call throws or is cancelled, the exception leaves through this await
            // and the dispatch step is never reached.
            var result = await decoratedFunc(_decoratedService);

            // The dispatch action runs synchronously before the result is returned. An exception
            // thrown by the dispatcher propagates to the caller even though the operation itself
            // completed.
            if (result.IsCompleted)
                dispatchEventAction(_bsnFriendsEventDispatcher);

            // The wrapped result is returned unchanged, whether or not an event was dispatched.
            return result;
        }
    }
}
