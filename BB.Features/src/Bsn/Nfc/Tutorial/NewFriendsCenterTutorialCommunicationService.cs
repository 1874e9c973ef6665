/*
 * Implements the friends communication interface by forwarding most calls to the injected bingo
 * service. For invitations, friends, sync info and sync counts, it builds its own network
 * execution strategy from a factory and calls the friends-center or sync API directly. Three
 * sources of tutorial state steer these paths: the IsNewFriendCenterTutorialAvailable flag, the
 * IsFriendCenterTutorialAvailable flag, and whether NfcTutorialCompleted is marked in the tutorial
 * steps repository. They decide whether a demo invitation is injected, whether marking invitations
 * viewed is skipped, and whether the friends list is hidden. Each custom request checks the token
 * after the await and returns an empty result on cancellation, whatever the request produced.
 */
using BB.Controllers;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.ResourceConfig;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Tutorial.Steps;
using BB.Features.Views;
using Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Bsn.Nfc.Models;

namespace BB.Features.Bsn.Nfc.Tutorial
{
    /// <summary>
    /// Wraps the bingo friends service: most calls pass straight through, while invitations,
    /// friends and sync counts are adjusted for the tutorial.
    /// </summary>
    public class NewFriendsCenterTutorialCommunicationService : ISocialNetworkFriendsCommunicationService
    {
        /// <summary>
        /// Target of every pass-through call; several members reach it through a cast to
        /// ISocialNetworkFriendsCommunicationService, the same interface this class implements.
        /// </summary>
        private readonly IBingoSocialNetworkCommunicationService _bingoSocialNetworkCommunicationService;
        private readonly ISocialNetworkFriendsCenterApi _friendsCenterApi;
        private readonly ISocialNetworkFriendsDataConverter _socialNetworkFriendsDataConverter;
        /// <summary>
        /// Invoked once per request, so each method configures and builds its own strategy rather
        /// than sharing a builder.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly ISocialNetworkSyncFriendsApi _syncFriendsApi;
        /// <summary>
        /// Supplies both tutorial flags; the invitation path reads both, and
        /// ViewUserInvitationsAsync reads only the new-center flag.
        /// </summary>
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly INewFriendsCenterPathProvider _newFriendsCenterPathProvider;
        /// <summary>
        /// Loads the resource config that gives the demo invitation its frame and avatar ids.
        /// </summary>
        private readonly IResourceConfigLoader _resourceConfigLoader;
        /// <summary>
        /// Queried only by GetFriendsV2Async, for whether NfcTutorialCompleted is marked.
        /// </summary>
        private readonly ITutorialStepsRepository _tutorialStepsRepository;

        /// <summary>
        /// Stores the dependencies as given; nothing is validated or called here.
        /// </summary>
        public NewFriendsCenterTutorialCommunicationService(
            IBingoSocialNetworkCommunicationService bingoSocialNetworkCommunicationService,
            ISocialNetworkFriendsCenterApi friendsCenterApi,
            ISocialNetworkFriendsDataConverter socialNetworkFriendsDataConverter,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            ISocialNetworkSyncFriendsApi syncFriendsApi,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            INewFriendsCenterPathProvider newFriendsCenterPathProvider,
            IResourceConfigLoader resourceConfigLoader,
            ITutorialStepsRepository tutorialStepsRepository)
        {
            _bingoSocialNetworkCommunicationService = bingoSocialNetworkCommunicationService;
            _friendsCenterApi = friendsCenterApi;
            _socialNetworkFriendsDataConverter = socialNetworkFriendsDataConverter;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _syncFriendsApi = syncFriendsApi;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _newFriendsCenterPathProvider = newFriendsCenterPathProvider;
            _resourceConfigLoader = resourceConfigLoader;
            _tutorialStepsRepository = tutorialStepsRepository;
        }

        /// <summary>
        /// Sending an invitation is not affected by tutorial state and goes straight to the bingo
        /// service.
        /// </summary>
        public Task<IOperationResult> CreateInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.CreateInvitationAsync(userId, source, viewContext, token);
        }

        /// <summary>
        /// The user id is compared by exact, case-sensitive string equality, so only that literal
        /// id gets the local success.
        /// </summary>
        public Task<IOperationResult> AcceptInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            // The demo invitation has no server side, so accepting it succeeds locally and no
            // request is sent.
            if (userId == "mitzy")
            {
                return Task.FromResult((IOperationResult)OperationResult.Completed);
            }

            // Every other user id is forwarded unchanged, including the source and the token.
            return ((ISocialNetworkFriendsCommunicationService)_bingoSocialNetworkCommunicationService).AcceptInvitationAsync(userId, source, viewContext, token);
        }

        public Task<IOperationResult> AcceptInvitationAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            // Same local success for the demo user as the overload with a source.
            if (userId == "mitzy")
            {
                return Task.FromResult((IOperationResult)OperationResult.Completed);
            }

            return ((ISocialNetworkFriendsCommunicationService)_bingoSocialNetworkCommunicationService).AcceptInvitationAsync(userId, viewContext, token);
        }

        /// <summary>
        /// Declining has no demo case, so a decline of the demo id is forwarded to the bingo
        /// service like any other.
        /// </summary>
        public Task<IOperationResult> DeclineInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return ((ISocialNetworkFriendsCommunicationService)_bingoSocialNetworkCommunicationService).DeclineInvitationAsync(userId, source, viewContext, token);
        }

        public Task<IOperationResult> DeclineInvitationAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return ((ISocialNetworkFriendsCommunicationService)_bingoSocialNetworkCommunicationService).DeclineInvitationAsync(userId, viewContext, token);
        }

        /// <summary>
        /// Both unfriend overloads forward unchanged.
        /// </summary>
        public Task<IOperationResult> UnfriendUserAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return ((ISocialNetworkFriendsCommunicationService)_bingoSocialNetworkCommunicationService).UnfriendUserAsync(userId, source, viewContext, token);
        }

        public Task<IOperationResult> UnfriendUserAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return ((ISocialNetworkFriendsCommunicationService)_bingoSocialNetworkCommunicationService).UnfriendUserAsync(userId, viewContext, token);
        }

        public Task<IOperationResult> ViewUserInvitationsAsync(IViewContext viewContext, CancellationToken token)
        {
            // While the tutorial is available, marking invitations viewed is skipped and reported
            // as completed.
            if (_bingoSocialNetworkSettings.IsNewFriendCenterTutorialAvailable)
            {
                return Task.FromResult((IOperationResult)OperationResult.Completed);
            }

            // Outside the tutorial, the request goes through the bingo service as usual.
            return _bingoSocialNetworkCommunicationService.ViewUserInvitationsAsync(viewContext, token);
        }

        /// <summary>
        /// Both user-data overloads forward unchanged, with or without a source.
        /// </summary>
        public Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return ((ISocialNetworkFriendsCommunicationService)_bingoSocialNetworkCommunicationService).GetUserDataAsync(userId, viewContext, token);
        }

        public Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, string source, IViewContext viewContext, CancellationToken token)
        {
            return ((ISocialNetworkFriendsCommunicationService)_bingoSocialNetworkCommunicationService).GetUserDataAsync(userId, source, viewContext, token);
        }

        /// <summary>
        /// The original paged friends call is forwarded without the tutorial gate that
        /// GetFriendsV2Async applies.
        /// </summary>
        public Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsAsync(IViewContext viewContext, int offset, int size, CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.GetFriendsAsync(viewContext, offset, size, token);
        }

        /// <summary>
        /// Builds the local list first, then picks a strategy by tutorial flag, runs the API
        /// request, and appends the converted server invitations after any demo entry.
        /// </summary>
        public async Task<OperationResult<FriendsCenterInvitationsData>> GetPendingInvitationsAsync(IViewContext viewContext, CancellationToken token)
        {
            // Created before the branch so the demo entry can be added first and still be returned
            // on the failure path.
            var invitations = new List<FriendsCenterInvitationModel>();

            IExecutionStrategy<FriendsCenterPendingInvitationsResponse> networkStrategy;

            // In tutorial mode the demo invitation is placed first, and the request runs silently
            // so no error popup interrupts the tutorial.
            if (_bingoSocialNetworkSettings.IsNewFriendCenterTutorialAvailable)
            {
                // Frame and avatar for the demo character come from the resource config.
                var mitzyTutorialConfig = _resourceConfigLoader.GetConfig<MapFriendsTutorialResourceConfig>(_newFriendsCenterPathProvider.GetNewFriendsCenterTutorialMitzyConfigPath());

                // The demo model is built from the config ids through CreatePending and wrapped
                // with the same invitation model type the converter produces.
                invitations.Add(new FriendsCenterInvitationModel(FriendCenterMiztyModel.CreatePending(
                        mitzyTutorialConfig.MitzyFrameId,
                        mitzyTutorialConfig.MitzyAvatarId),
                    false));

                // The numeric argument is passed through to the builder as is; the other silent
                // requests in this class use different values.
                networkStrategy = _networkExecutionStrategyBuilderFactory()
                    .ForSilentRequest(104201)
                    .Build<FriendsCenterPendingInvitationsResponse>();
            }
            else
            {
                // Outside the tutorial, a missing connection shows the connection-lost popup, and
                // a recoverable exception shows the FriendsCenterSearchUserError popup, both bound
                // to this view context and token.
                networkStrategy = _networkExecutionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                    .ShowErrorPopupIfRecoverableException(Errors.FriendsCenterSearchUserError, viewContext, token)
                    .Build<FriendsCenterPendingInvitationsResponse>();
            }

            // The API call is passed as a delegate, so the strategy decides when it runs and how
            // its outcome is wrapped.
            var result =
                await networkStrategy.ExecuteAsync(() => _friendsCenterApi.GetPendingInvitationsAsync(),
                    token);

            // Cancellation yields an empty result even if the request finished, and the demo entry
            // is dropped.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<FriendsCenterInvitationsData>();
            }

            // For example, with the new-center flag on, the old flag off and 2 server invitations,
            // the list holds 3 entries while the total stays 2.
            if (result.IsCompleted)
            {
                // The response object is modified below, so its totalCount no longer matches what
                // the server sent.
                var response = result.Result;

                // Server invitations are appended after the demo entry, so it stays at the top.
                invitations.AddRange(response.invitations.Select(_socialNetworkFriendsDataConverter.ToInvitationModel));

                // This checks a different flag from the one that added the demo entry, so the
                // count and the list can disagree. With 3 server invitations, totalCount becomes 4
                // only when this flag is set.
                if (_bingoSocialNetworkSettings.IsFriendCenterTutorialAvailable)
                {
                    // Incremented in place on the response before it is copied into the data
                    // model.
                    response.totalCount += 1;
                }

                // The viewed count is passed through from the server without adjustment for the
                // demo entry.
                return new OperationResult<FriendsCenterInvitationsData>(
                    new FriendsCenterInvitationsData(invitations,
                        response.totalCount,
                        response.totalViewedCount));
            }

            // On failure the caller still gets the list built so far (the demo entry or empty),
            // with total 1 and viewed 0 whichever mode is active.
            return new OperationResult<FriendsCenterInvitationsData>(
                new FriendsCenterInvitationsData(invitations, 1, 0));
        }
        /// <summary>
        /// Consent is forwarded unchanged.
        /// </summary>
        public Task<IOperationResult> SendConsentAsync(IViewContext viewContext, CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.SendConsentAsync(viewContext, token);
        }

        /// <summary>
        /// Silent request: any outcome that is not cancelled is converted, including results that
        /// did not complete.
        /// </summary>
        public async Task<OperationResult<FriendsCenterSyncInfoModel>> GetSyncInfoAsync(IViewContext viewContext, CancellationToken token)
        {
            // Built with no popups, so a failed request shows nothing to the user.
            var result = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(104302)
                .Build<FriendsCenterSyncInfoResponse>()
                .ExecuteAsync(() => _syncFriendsApi.GetSyncInfoAsync(), token);

            // Both the result's own cancellation flag and the caller's token lead to the same
            // empty result.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<FriendsCenterSyncInfoModel>();
            }

            // The converter is called for every non-cancelled result, whether or not it completed.
            return new OperationResult<FriendsCenterSyncInfoModel>(
                _socialNetworkFriendsDataConverter.ToSyncInfoModel(result.Result));
        }

        /// <summary>
        /// Silent request with no view context; the failure path yields a zero count rather than an
        /// empty result.
        /// </summary>
        public async Task<OperationResult<FriendCenterSyncCountModel>> GetFriendsToSyncCountAsync(CancellationToken token)
        {
            var result = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(104203)
                .Build<FriendsCenterSyncFriendsResponse>()
                .ExecuteAsync(() => _friendsCenterApi.GetFriendsToSyncCountAsync(), token);

            // The token is checked first, so a completed request is still discarded if
            // cancellation came in during the await.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<FriendCenterSyncCountModel>();
            }

            // Only a completed result is converted; any other non-cancelled outcome falls through
            // to the zero model.
            if (result.IsCompleted)
            {
                return new OperationResult<FriendCenterSyncCountModel>(
                    _socialNetworkFriendsDataConverter.ToSyncCountModel(result.Result));
            }

            // A failed count request reads as zero friends to sync instead of an error.
            return new OperationResult<FriendCenterSyncCountModel>(new FriendCenterSyncCountModel(0));
        }

        /// <summary>
        /// Both friend-sync calls forward unchanged; tutorial state does not affect them here.
        /// </summary>
        public Task<OperationResult<BB.Features.Bsn.SyncFbFriends.Models.FriendsToSyncModel>> GetFriendsToSyncAsync(IViewContext viewContext, CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.GetFriendsToSyncAsync(viewContext, token);
        }

        public Task<IOperationResult> SyncFriendsAsync(string[] userIds, IViewContext viewContext, CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.SyncFriendsAsync(userIds, viewContext, token);
        }

        /// <summary>
        /// Passes through, in order, the tutorial gate, name normalisation, the popup-enabled
        /// request and the cancellation check.
        /// </summary>
        public async Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsV2Async(IViewContext viewContext, int offset, int size, string name, CancellationToken token)
        {
            // Until the tutorial is completed, friends are hidden: an empty list with total 1 and
            // no network call.
            if (!_tutorialStepsRepository.IsStepCompleted(TutorialStepId.NfcTutorialCompleted))
            {
                // No request is made, so no popup can appear while the tutorial is unfinished,
                // even with a search name given.
                return new OperationResult<FriendsCenterFriendsModel>(
                    new FriendsCenterFriendsModel(Array.Empty<FriendsCenterUserModel>(), 1, 0));
            }

            // An empty search name is sent as null, so no name filter is applied.
            if (string.IsNullOrEmpty(name))
            {
                name = null;
            }

            // Uses the same popup setup as the non-tutorial invitation request, including the same
            // error id.
            var result = await _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(Errors.FriendsCenterSearchUserError, viewContext, token)
                .Build<FriendsCenterFriendsResponse>()
                .ExecuteAsync(() => _friendsCenterApi.GetFriendsV2Async(offset, size, name), token);

            // Checked after the popups may already have been shown; a cancelled call then returns
            // an empty result.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<FriendsCenterFriendsModel>();
            }

            // A failed request yields an empty model with zero totals, unlike the placeholder
            // total of 1 used before the tutorial is done.
            return new OperationResult<FriendsCenterFriendsModel>(result.IsCompleted
                ? _socialNetworkFriendsDataConverter.ToFriendsModel(result.Result)
                : new FriendsCenterFriendsModel(Array.Empty<FriendsCenterUserModel>(), 0, 0));
        }

        /// <summary>
        /// Both inventory versions forward unchanged.
        /// </summary>
        public Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryAsync(string userId, IViewContext viewContext, CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.GetInventoryAsync(userId, viewContext, token);
        }

        public Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryV2Async(string userId, IViewContext viewContext, CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.GetInventoryV2Async(userId, viewContext, token);
        }

        /// <summary>
        /// Map-join data and the tooltip-viewed report are forwarded without any tutorial check.
        /// </summary>
        public Task<OperationResult<FriendsCenterMapJoinFriendModel>> GetFriendsCenterMapJoinDataAsync(CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.GetFriendsCenterMapJoinDataAsync(token);
        }

        public Task<IOperationResult> SendMapJoinTooltipViewedAsync(CancellationToken token)
        {
            return _bingoSocialNetworkCommunicationService.SendMapJoinTooltipViewedAsync(token);
        }
    }
}
