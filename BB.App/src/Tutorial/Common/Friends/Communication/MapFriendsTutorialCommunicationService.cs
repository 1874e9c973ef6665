/*
 * Implements the friends communication service for the map walkthrough by answering most calls
 * locally and only a few from the server. Invite, decline, unfriend, consent, sync and view calls
 * return already finished tasks without a request. Friends pages, sync info and the sync count go
 * through a silent network strategy and are mapped by the data converter, and a cancelled token
 * turns each into an empty OperationResult. Pending invitations reach the server at most once per
 * instance through a flag, and even then the caller gets empty lists. Accepting an invitation
 * removes one invitation count from the repository.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Panels.Side.Friends.FriendsCenter;
using BB.Controllers;
using BB.Features.Bsn.Invitations;
using BB.Features.Bsn.Nfc;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.ErrorHandling;
using BB.Features.ResourceConfig;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Models;
using Core;
using FriendsCenterAnonymousFriendModel = BB.Features.SocialNetwork.Friends.Models.FriendsCenterAnonymousFriendModel;
using IBingoSocialNetworkSettings = BB.Features.Bsn.IBingoSocialNetworkSettings;

#nullable enable

namespace BB.App.Tutorial.Common.Friends.Communication
{
    /// <summary>
    /// The pending-invitations flag is per instance, so how often the server is asked for
    /// invitations depends on how long one instance of this service is kept.
    /// </summary>
    internal class MapFriendsTutorialCommunicationService : ISocialNetworkFriendsCommunicationService
    {
        /// <summary>
        /// One-shot latch: only the first GetPendingInvitationsAsync call reaches the server; every
        /// later call returns an empty result.
        /// </summary>
        private bool _shouldReturnPendingRequests = true;

        private readonly ISocialNetworkFriendsCenterApi _friendsCenterApi;
        private readonly ISocialNetworkFriendsDataConverter _socialNetworkFriendsDataConverter;
        /// <summary>
        /// Invoked once per network request; each method configures the returned builder with its
        /// own silent request code and response type before executing.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IFriendsCenterPathProvider _friendsCenterPathProvider;
        private readonly INewFriendsCenterPathProvider _newFriendsCenterPathProvider;
        private readonly IInvitationsCountRepository _invitationsCountRepository;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ISocialNetworkSyncFriendsApi _syncFriendsApi;

        public MapFriendsTutorialCommunicationService(
            ISocialNetworkFriendsCenterApi friendsCenterApi,
            ISocialNetworkFriendsDataConverter socialNetworkFriendsDataConverter,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IResourceConfigLoader resourceConfigLoader,
            IFriendsCenterPathProvider friendsCenterPathProvider,
            INewFriendsCenterPathProvider newFriendsCenterPathProvider,
            IInvitationsCountRepository invitationsCountRepository,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ISocialNetworkSyncFriendsApi syncFriendsApi)
        {
            // Dependencies are stored as given, with no null checks, so a missing one fails only
            // when a method uses it.
            _friendsCenterApi = friendsCenterApi;
            _socialNetworkFriendsDataConverter = socialNetworkFriendsDataConverter;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _resourceConfigLoader = resourceConfigLoader;
            _friendsCenterPathProvider = friendsCenterPathProvider;
            _newFriendsCenterPathProvider = newFriendsCenterPathProvider;
            _invitationsCountRepository = invitationsCountRepository;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _syncFriendsApi = syncFriendsApi;
        }

        /// <summary>
        /// Returns an already completed result through Task.FromResult; no invitation is sent and
        /// the user id, view context and token are not read.
        /// </summary>
        public Task<IOperationResult> CreateInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// Same as the overload with a source: completes at once without a request.
        /// </summary>
        public Task<IOperationResult> CreateInvitationAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// No server call is made; the only effect is on the invitation count repository.
        /// </summary>
        public Task<IOperationResult> AcceptInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            // Accepting drops the invitation count kept under this key, so the badge matches the
            // invitation the walkthrough just accepted.
            _invitationsCountRepository.Remove("mitzy");
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        public Task<IOperationResult> AcceptInvitationAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            // Same count removal as the overload with a source, so both accept paths leave the
            // repository in the same state.
            _invitationsCountRepository.Remove("mitzy");
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// Declining is answered locally with Completed, and the repository count is left
        /// unchanged, unlike the accept overloads.
        /// </summary>
        public Task<IOperationResult> DeclineInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// Same local Completed answer as the decline overload with a source.
        /// </summary>
        public Task<IOperationResult> DeclineInvitationAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// Unfriending is not sent anywhere; the caller sees success and nothing else changes.
        /// </summary>
        public Task<IOperationResult> UnfriendUserAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        public Task<IOperationResult> UnfriendUserAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// Completes at once, so opening the invitations view records nothing on the server.
        /// </summary>
        public Task<IOperationResult> ViewUserInvitationsAsync(IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// The parameterless OperationResult is the same value the network methods return on
        /// cancellation, so callers get no user model here.
        /// </summary>
        public Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(
            string userId,
            IViewContext viewContext,
            CancellationToken token)
        {
            return Task.FromResult(new OperationResult<FriendsCenterUserModel>());
        }

        /// <summary>
        /// Same empty result as the overload without a source.
        /// </summary>
        public Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult(new OperationResult<FriendsCenterUserModel>());
        }

        /// <summary>
        /// The page size and index go to the API unchanged, for example 20 and 0 for a first page
        /// of twenty; the strategy runs the call as a silent request under code 104202 and honours
        /// the token.
        /// </summary>
        public async Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsAsync(IViewContext viewContext,
            int pageSize, int pageIndex,
            CancellationToken token)
        {
            var result = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(104202)
                .Build<FriendsCenterFriendsResponse>()
                .ExecuteAsync(() => _friendsCenterApi.GetFriendsAsync(pageSize, pageIndex), token);

            // Cancellation wins over the response and yields an empty result; a request that did
            // not complete becomes an empty page with zero counts instead of a failure.
            return token.IsCancellationRequested
                ? new OperationResult<FriendsCenterFriendsModel>()
                : new OperationResult<FriendsCenterFriendsModel>(result.IsCompleted
                    ? _socialNetworkFriendsDataConverter.ToFriendsModel(result.Result)
                    : new FriendsCenterFriendsModel(Array.Empty<FriendsCenterUserModel>(), 0, 0));
        }

        /// <summary>
        /// Works like GetFriendsAsync but adds a name filter for the V2 endpoint.
        /// </summary>
        public async Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsV2Async(
            IViewContext viewContext, int pageSize, int pageIndex, string name,
            CancellationToken token)
        {
            // An empty search name is turned into null, so the API gets "no filter" instead of an
            // empty string.
            if (string.IsNullOrEmpty(name))
            {
                name = null;
            }

            // Uses the same silent request code as GetFriendsAsync, so both endpoints are reported
            // the same way by the strategy.
            var result = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(104202)
                .Build<FriendsCenterFriendsResponse>()
                .ExecuteAsync(() => _friendsCenterApi.GetFriendsV2Async(pageSize, pageIndex, name), token);

            // Same mapping as GetFriendsAsync: empty result on cancellation, converted page on
            // completion, otherwise an empty page with zero counts.
            return token.IsCancellationRequested
                ? new OperationResult<FriendsCenterFriendsModel>()
                : new OperationResult<FriendsCenterFriendsModel>(result.IsCompleted
                    ? _socialNetworkFriendsDataConverter.ToFriendsModel(result.Result)
                    : new FriendsCenterFriendsModel(Array.Empty<FriendsCenterUserModel>(), 0, 0));
        }

        public Task<OperationResult<FriendsCenterInvitationsData>> GetPendingInvitationsAsync(
            IViewContext viewContext, CancellationToken token)
        {
            // The flag is cleared before the request starts, so a cancelled or failed first call
            // still counts as the single use and is not retried.
            if (_shouldReturnPendingRequests)
            {
                _shouldReturnPendingRequests = false;
                return GetPendingInvitationsInternalAsync(viewContext, token);
            }

            // Every call after the first returns the parameterless result without touching the
            // server, the same value a cancelled request yields.
            return Task.FromResult(new OperationResult<FriendsCenterInvitationsData>());
        }

        /// <summary>
        /// Consent is reported as sent without any request.
        /// </summary>
        public Task<IOperationResult> SendConsentAsync(IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// Uses the sync friends API rather than the friends center API, under its own silent
        /// request code.
        /// </summary>
        public async Task<OperationResult<FriendsCenterSyncInfoModel>> GetSyncInfoAsync(IViewContext viewContext, CancellationToken token)
        {
            var result = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(104302)
                .Build<FriendsCenterSyncInfoResponse>()
                .ExecuteAsync(() => _syncFriendsApi.GetSyncInfoAsync(), token);

            // IsCancelled is !IsCompleted, so only a completed result is passed to the converter.
            return result.IsCancelled || token.IsCancellationRequested
                ? new OperationResult<FriendsCenterSyncInfoModel>()
                : new OperationResult<FriendsCenterSyncInfoModel>(
                    _socialNetworkFriendsDataConverter.ToSyncInfoModel(result.Result));
        }

        /// <summary>
        /// Takes no view context, unlike the other network methods; only the token reaches the
        /// strategy.
        /// </summary>
        public async Task<OperationResult<FriendCenterSyncCountModel>> GetFriendsToSyncCountAsync(
            CancellationToken token)
        {
            var result = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(104203)
                .Build<FriendsCenterSyncFriendsResponse>()
                .ExecuteAsync(() => _friendsCenterApi.GetFriendsToSyncCountAsync(), token);

            // A request that did not complete reports a sync count of 0 instead of failing, so the
            // caller can still show a number.
            return token.IsCancellationRequested
                ? new OperationResult<FriendCenterSyncCountModel>()
                : result.IsCompleted
                    ? new OperationResult<FriendCenterSyncCountModel>(
                        _socialNetworkFriendsDataConverter.ToSyncCountModel(result.Result))
                    : new OperationResult<FriendCenterSyncCountModel>(new FriendCenterSyncCountModel(0));
        }

        /// <summary>
        /// Returns the parameterless result, so the walkthrough gets no friends-to-sync model.
        /// </summary>
        public Task<OperationResult<FriendsToSyncModel>> GetFriendsToSyncAsync(IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult(new OperationResult<FriendsToSyncModel>());
        }

        /// <summary>
        /// Reports success without sending the given user ids anywhere.
        /// </summary>
        public Task<IOperationResult> SyncFriendsAsync(string[] userIds, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult((IOperationResult)OperationResult.Completed);
        }

        /// <summary>
        /// Inventory is not requested; both inventory overloads return the parameterless result.
        /// </summary>
        public Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult(new OperationResult<FriendsCenterInventoryResponse>());
        }

        public Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryV2Async(string userId, IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult(new OperationResult<FriendsCenterInventoryResponse>());
        }

        /// <summary>
        /// No map join data is fetched; the caller receives the parameterless result.
        /// </summary>
        public Task<OperationResult<FriendsCenterMapJoinFriendModel>> GetFriendsCenterMapJoinDataAsync(CancellationToken token)
        {
            return Task.FromResult(new OperationResult<FriendsCenterMapJoinFriendModel>());
        }

        public Task<IOperationResult> SendMapJoinTooltipViewedAsync(CancellationToken token)
        {
            // This is the only stub that reports Cancelled rather than Completed; callers that
            // check the status will treat the tooltip as not recorded.
            return Task.FromResult((IOperationResult)OperationResult.Cancelled);
        }

        private async Task<OperationResult<FriendsCenterInvitationsData>> GetPendingInvitationsInternalAsync(IViewContext viewContext, CancellationToken token)
        {
            // The server response is awaited but not read: the data returned is always two empty
            // lists, so the walkthrough shows no real invitations.
            var requests = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(Constants.FriendsCenterGetPendingInvitationsOperationType)
                .Build<FriendsCenterPendingInvitationsResponse>()
                .ExecuteAsync(GetPendingInvitations, token);

            // Fresh empty lists are built on each call, so callers never share one list instance.
            var anonymousFriends = new List<FriendsCenterAnonymousFriendModel>();
            var friends = new List<FriendsCenterUserModel>();

            return new OperationResult<FriendsCenterInvitationsData>(
                new FriendsCenterInvitationsData(anonymousFriends, friends));
        }

        /// <summary>
        /// Wraps the API call in a parameterless method so it can be passed as the delegate
        /// ExecuteAsync runs.
        /// </summary>
        private Task<FriendsCenterPendingInvitationsResponse> GetPendingInvitations()
        {
            return _friendsCenterApi.GetPendingInvitationsAsync();
        }

    }
}
