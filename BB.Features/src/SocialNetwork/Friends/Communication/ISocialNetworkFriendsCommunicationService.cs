/*
 * Declares the social network friends calls as one asynchronous contract. Actions return a plain
 * IOperationResult, and queries return an OperationResult<T> carrying a friends center model.
 * Users are addressed by string ids. Several actions and the user data query come in pairs that
 * differ only by an extra source string. The cancellation token is always the last parameter, and
 * the paged friends queries take an offset and a size after the view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.GiftCenter.Models;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Models;
using Core;

namespace BB.Features.SocialNetwork.Friends.Communication
{
    /// <summary>
    /// Friends calls wrapped in operation results; the view context and token are passed to each
    /// call.
    /// </summary>
    public interface ISocialNetworkFriendsCommunicationService
    {
        /// <summary>
        /// Only a form with a source exists for creating an invitation, while accept, decline and
        /// unfriend each also have an overload without one.
        /// </summary>
        Task<IOperationResult> CreateInvitationAsync (string receiverId, string source, IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// The token here is named stoppingToken, but it has the same type and position as the
        /// token in the other calls.
        /// </summary>
        Task<IOperationResult> AcceptInvitationAsync (string receiverId, string source, IViewContext viewContext, CancellationToken stoppingToken);
        /// <summary>
        /// Accept, decline and unfriend take the other user's id as userId, except this
        /// source-taking accept, which calls it receiverId.
        /// </summary>
        Task<IOperationResult> AcceptInvitationAsync (string userId, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> DeclineInvitationAsync (string userId, string source, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> DeclineInvitationAsync (string userId, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> UnfriendUserAsync(string userId, string source, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> UnfriendUserAsync(string userId, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> ViewUserInvitationsAsync(IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// Both user data overloads return the same model and differ only by the source string,
        /// like the action pairs above.
        /// </summary>
        Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, IViewContext viewContext, CancellationToken token);
        Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, string source, IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// The offset and size come right after the view context, and this query has no name
        /// filter, unlike GetFriendsV2Async.
        /// </summary>
        Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsAsync(IViewContext viewContext, int offset, int size, CancellationToken token);
        Task<OperationResult<FriendsCenterInvitationsData>> GetPendingInvitationsAsync(IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> SendConsentAsync(IViewContext viewContext, CancellationToken token);
        Task<OperationResult<FriendsCenterSyncInfoModel>> GetSyncInfoAsync(IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// Takes no view context, unlike most calls here.
        /// </summary>
        Task<OperationResult<FriendCenterSyncCountModel>> GetFriendsToSyncCountAsync(CancellationToken token);
        Task<OperationResult<FriendsToSyncModel>> GetFriendsToSyncAsync(IViewContext viewContext,CancellationToken token);
        /// <summary>
        /// Takes the chosen user ids as an array together with the view context.
        /// </summary>
        Task<IOperationResult> SyncFriendsAsync(string[] userIds, IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// Has the same paging parameters as GetFriendsAsync plus a name string placed before the
        /// token.
        /// </summary>
        Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsV2Async(IViewContext viewContext, int offset, int size, string name, CancellationToken token);
        /// <summary>
        /// The inventory query and its V2 form share their parameters and their response type.
        /// </summary>
        Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryAsync(string userId, IViewContext viewContext, CancellationToken token);
        Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryV2Async(string userId, IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// The map join calls take only a token, like GetFriendsToSyncCountAsync.
        /// </summary>
        Task<OperationResult<FriendsCenterMapJoinFriendModel>> GetFriendsCenterMapJoinDataAsync(CancellationToken token);
        Task<IOperationResult> SendMapJoinTooltipViewedAsync(CancellationToken token);
    }
}
