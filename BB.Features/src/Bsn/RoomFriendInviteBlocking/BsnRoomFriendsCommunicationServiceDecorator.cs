/*
 * Wraps another friends communication service, passing most calls straight through, and adds a
 * local cooldown after a successful friend request. CreateInvitationAsync stores the cooldown end
 * in the repository; the GetUserData and GetInventory variants then report an Available invitation
 * status as Sent while that end time is still later than Time.Now. Once the cooldown passes, the
 * decorated service's status shows through unchanged. The cooldowns live only in the injected
 * repository, so the decorator adds no state of its own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Controllers;
using BB.Features.Bsn.SyncFbFriends.Models;
using Core;
using Monosyne.Tools;

namespace BB.Features.Bsn.RoomFriendInviteBlocking
{
    public class BsnRoomFriendsCommunicationServiceDecorator : ISocialNetworkFriendsCommunicationService
    {
        readonly ISocialNetworkFriendsCommunicationService _decoratedService;
        readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        readonly ISocialNetworkFriendsDataConverter _socialNetworkFriendsDataConverter;
        /// <summary>
        /// Maps user ids to the time their friend-request cooldown ends.
        /// </summary>
        readonly IInviteBlockingRoomRepository _invitesCooldownList;

        public BsnRoomFriendsCommunicationServiceDecorator(
            ISocialNetworkFriendsCommunicationService decoratedService, 
            IBingoSocialNetworkSettings bingoSocialNetworkSettings, 
            ISocialNetworkFriendsDataConverter socialNetworkFriendsDataConverter,
            IInviteBlockingRoomRepository invitesCooldownList)
        {
            _decoratedService = decoratedService;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _socialNetworkFriendsDataConverter = socialNetworkFriendsDataConverter;
            _invitesCooldownList = invitesCooldownList;
        }

        
        /// <summary>
        /// Only completed results set a cooldown, so a failed request leaves the user able to be
        /// invited again at once.
        /// </summary>
        public async Task<IOperationResult> CreateInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            IOperationResult result = await _decoratedService.CreateInvitationAsync(userId, source, viewContext, token);

            if (result.IsCompleted)
            {
                // Example: with RoomCooldownOnFriendRequest of five minutes, the stored end is now
                // plus five minutes; SetCooldown overwrites an earlier entry, so a repeated
                // request restarts the cooldown.
                _invitesCooldownList.SetCooldown(userId, Time.Now.Add(_bingoSocialNetworkSettings.RoomCooldownOnFriendRequest));
            }

            return result;
        }
        
        public Task<IOperationResult> AcceptInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.AcceptInvitationAsync(userId, source, viewContext, token);
        }
        
        public Task<IOperationResult> AcceptInvitationAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.AcceptInvitationAsync(userId, viewContext, token);
        }
        
        public Task<IOperationResult> DeclineInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.DeclineInvitationAsync(userId, source, viewContext, token);
        }
        
        public Task<IOperationResult> DeclineInvitationAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.DeclineInvitationAsync(userId, viewContext, token);
        }
        
        public Task<IOperationResult> UnfriendUserAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.UnfriendUserAsync(userId, source, viewContext, token);
        }
        
        public Task<IOperationResult> UnfriendUserAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.UnfriendUserAsync(userId, viewContext, token);
        }
        
        public Task<IOperationResult> ViewUserInvitationsAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.ViewUserInvitationsAsync(viewContext, token);
        }
        
        /// <summary>
        /// Only completed results are adjusted; a failed result is returned exactly as the
        /// decorated service produced it.
        /// </summary>
        public async Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<FriendsCenterUserModel> originalResult = await _decoratedService.GetUserDataAsync(userId, viewContext, token);
            
            return originalResult.IsCompleted 
                ? UpdateInvitationStatus(originalResult) 
                : originalResult;
        }
        
        /// <summary>
        /// Same adjustment as the overload without a source; the source is only forwarded.
        /// </summary>
        public async Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<FriendsCenterUserModel> originalResult = await _decoratedService.GetUserDataAsync(userId, source, viewContext, token);
            
            return originalResult.IsCompleted 
                ? UpdateInvitationStatus(originalResult) 
                : originalResult;
        }
        
        public Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsAsync(IViewContext viewContext, int size, int offset, CancellationToken token)
        {
            return _decoratedService.GetFriendsAsync(viewContext, size, offset, token);
        }
        
        public Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsV2Async(IViewContext viewContext, int size, int offset, string name, CancellationToken token)
        {
            return _decoratedService.GetFriendsV2Async(viewContext, size, offset, name, token);
        }
        
        public Task<OperationResult<FriendsCenterInvitationsData>> GetPendingInvitationsAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetPendingInvitationsAsync(viewContext, token);
        }
        
        public Task<IOperationResult> SendConsentAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.SendConsentAsync(viewContext, token);
        }
        
        public Task<OperationResult<FriendsCenterSyncInfoModel>> GetSyncInfoAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetSyncInfoAsync(viewContext, token);
        }
        
        public Task<OperationResult<BB.Features.SocialNetwork.Friends.Communication.Models.FriendCenterSyncCountModel>> GetFriendsToSyncCountAsync(CancellationToken token)
        {
            return _decoratedService.GetFriendsToSyncCountAsync(token);
        }
        
        public Task<OperationResult<FriendsToSyncModel>> GetFriendsToSyncAsync(IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.GetFriendsToSyncAsync(viewContext, token);
        }
        
        public Task<IOperationResult> SyncFriendsAsync(string[] userIds, IViewContext viewContext, CancellationToken token)
        {
            return _decoratedService.SyncFriendsAsync(userIds, viewContext, token);
        }
        
        /// <summary>
        /// The invitation field of the response is overwritten in place with the adjusted status
        /// string.
        /// </summary>
        public async Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<FriendsCenterInventoryResponse> inventoryResult = await _decoratedService.GetInventoryAsync(userId, viewContext, token);

            if (inventoryResult.IsCompleted)
            {
                inventoryResult.Result.invitation = UpdateInvitationStatus(userId, inventoryResult.Result.invitation);
            }

            return inventoryResult;
        }
        
        /// <summary>
        /// Same in-place adjustment as GetInventoryAsync, applied to the V2 response.
        /// </summary>
        public async Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryV2Async(string userId, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<FriendsCenterInventoryResponse> inventoryResult = await _decoratedService.GetInventoryV2Async(userId, viewContext, token);

            if (inventoryResult.IsCompleted)
            {
                inventoryResult.Result.invitation = UpdateInvitationStatus(userId, inventoryResult.Result.invitation);
            }

            return inventoryResult;
        }
        
        public Task<OperationResult<BB.Features.SocialNetwork.Friends.Communication.Models.FriendsCenterMapJoinFriendModel>> GetFriendsCenterMapJoinDataAsync(CancellationToken token)
        {
            return _decoratedService.GetFriendsCenterMapJoinDataAsync(token);
        }
        
        public Task<IOperationResult> SendMapJoinTooltipViewedAsync(CancellationToken token)
        {
            return _decoratedService.SendMapJoinTooltipViewedAsync(token);
        }
        
        /// <summary>
        /// Converts the raw string to a status, and only when it is Available and an unexpired
        /// cooldown exists converts Sent back to a string. Example: Available with a cooldown
        /// ending in two minutes gives the Sent string; with the cooldown already past, the
        /// original string is returned untouched.
        /// </summary>
        private string UpdateInvitationStatus(string userId, string originalStatus)
        {
            FriendsCenterInvitationStatus invitationStatus = _socialNetworkFriendsDataConverter.ToInvitationStatus(originalStatus);
            
            // Expired entries are never removed from the repository; the cooldownTime > Time.Now
            // comparison is what makes them ineffective.
            if (invitationStatus == FriendsCenterInvitationStatus.Available && _invitesCooldownList.TryGetCooldown(userId, out DateTime cooldownTime) && cooldownTime > Time.Now)
            {
                return _socialNetworkFriendsDataConverter.ToInvitationStatusString(FriendsCenterInvitationStatus.Sent);
            }
            
            return originalStatus;
        }

        /// <summary>
        /// Builds a new result rather than changing the original model, copying every field except
        /// the invitation status.
        /// </summary>
        private OperationResult<FriendsCenterUserModel> UpdateInvitationStatus(OperationResult<FriendsCenterUserModel> friendModelResult)
        {
            FriendsCenterUserModel original = friendModelResult.Result;

            // Only Available is overridden; any other status passes through even while a cooldown
            // is active.
            if (original.Invitation == FriendsCenterInvitationStatus.Available
                && _invitesCooldownList.TryGetCooldown(
                    original.Profile.UserId,
                    out DateTime cooldownTime)
                && cooldownTime > Time.Now)
            {
                return new OperationResult<FriendsCenterUserModel>(
                    new FriendsCenterUserModel(
                        original.IsOnline,
                        original.Level,
                        original.FrameId,
                        original.Profile,
                        FriendsCenterInvitationStatus.Sent,
                        original.Relations,
                        original.CityJoin,
                        _bingoSocialNetworkSettings.IsNfcPlayingFriendsEnabled
                    )
                );
            }

            return friendModelResult;
        }
    }
}
