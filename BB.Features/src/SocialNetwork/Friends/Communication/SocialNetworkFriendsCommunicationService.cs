/*
 * Wraps each friends-center and friend-sync API call in a network execution strategy, using a
 * builder obtained by invoking the injected factory for that call, and returns an operation
 * result. The strategy configures the connection-lost popup, error popups by code, or silent
 * handling. Raw response DTOs are turned into models by the data converter only when a call
 * completed; otherwise an empty result is returned. Accepting, declining and viewing invitations,
 * and fetching the pending list, also update the invitations count repository, again only on
 * completion. Calls with a view context show popups, while the map-join and sync-count calls are
 * silent and take only a cancellation token.
 */
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.Bsn.Invitations;
using BB.Features.ErrorHandling;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Models;
using Core;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SocialNetwork.Friends.Communication {

  public class SocialNetworkFriendsCommunicationService : IBingoSocialNetworkCommunicationService, ISocialNetworkFriendsCommunicationService {
    private readonly ISocialNetworkFriendsCenterApi _friendsCenterApi;
    private readonly ISocialNetworkFriendsDataConverter _socialNetworkFriendsDataConverter;
    /// <summary>
    /// Invoked once per request; each method chains its own handlers onto the builder it returns,
    /// then builds and executes.
    /// </summary>
    private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
    /// <summary>
    /// Local invitation counts kept in step with server actions; written only after a completed
    /// accept, decline, view or pending-invitations call.
    /// </summary>
    private readonly IInvitationsCountRepository _invitationsCountRepository;
    private readonly ISocialNetworkSyncFriendsApi _syncFriendsApi;

    public SocialNetworkFriendsCommunicationService(ISocialNetworkFriendsCenterApi friendsCenterApi, ISocialNetworkFriendsDataConverter socialNetworkFriendsDataConverter, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, IInvitationsCountRepository invitationsCountRepository, ISocialNetworkSyncFriendsApi syncFriendsApi) {
      // All five dependencies are stored as given; none is checked for null here.
      _friendsCenterApi = friendsCenterApi;
      _socialNetworkFriendsDataConverter = socialNetworkFriendsDataConverter;
      _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
      _invitationsCountRepository = invitationsCountRepository;
      _syncFriendsApi = syncFriendsApi;
    }

    /// <summary>
    /// Defers the API call into a lambda so the strategy starts the call and applies its handlers
    /// to the outcome.
    /// </summary>
    public Task<IOperationResult> CreateInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token) {
      return CreateInvitationInternalAsync(() => _friendsCenterApi.CreateInvitationAsync(userId, source), viewContext, token);
    }

    [NotNull]
    public Task<IOperationResult> CreateInvitationInternalAsync(Func<Task> action, IViewContext viewContext, CancellationToken token) {
      // API error 104108 gets its own popup, registered ahead of the generic recoverable-exception
      // popup 104101; unlike accept and decline, no repository update follows.
      return _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIf<ApiResponseException>(104108, viewContext, token, e => e.ErrorCode == 104108)
        .ShowErrorPopupIfRecoverableException(104101, viewContext, token)
        .Build()
        .ExecuteAsync(action, token);
    }

    /// <summary>
    /// Both accept overloads share one path and differ only in whether source is passed to the API.
    /// </summary>
    [NotNull]
    public Task<IOperationResult> AcceptInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token) {
      return AcceptInvitationInternalAsync(userId, () => _friendsCenterApi.AcceptInvitationAsync(userId, source), viewContext, token);
    }

    [NotNull]
    public Task<IOperationResult> AcceptInvitationAsync(string userId, IViewContext viewContext, CancellationToken token) {
      return AcceptInvitationInternalAsync(userId, () => _friendsCenterApi.AcceptInvitationAsync(userId), viewContext, token);
    }

    [NotNull]
    public async Task<IOperationResult> AcceptInvitationInternalAsync(string userId, Func<Task> action, IViewContext viewContext, CancellationToken token) {
      // An ApiResponseException with code 104109 is ignored rather than shown, 104107 gets its own
      // popup, and other recoverable failures use popup 104102.
      IOperationResult resultAcceptInvitation = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 104109)
        .ShowErrorPopupIf<ApiResponseException>(104107, viewContext, token, e => e.ErrorCode == 104107)
        .ShowErrorPopupIfRecoverableException(104102, viewContext, token)
        .Build()
        .ExecuteAsync(action, token);

      // The entry for userId is removed from the local counts only when the call completed, so a
      // failed or cancelled accept leaves them unchanged.
      if(resultAcceptInvitation.IsCompleted) {
        _invitationsCountRepository.Remove(userId);
      }

      return resultAcceptInvitation;
    }

    [NotNull]
    public Task<IOperationResult> DeclineInvitationAsync(string userId, string source, IViewContext viewContext, CancellationToken token) {
      return DeclineInvitationInternalAsync(userId, () => _friendsCenterApi.DeclineInvitationAsync(userId, source), viewContext, token);
    }

    [NotNull]
    public Task<IOperationResult> DeclineInvitationAsync(string userId, IViewContext viewContext, CancellationToken token) {
      return DeclineInvitationInternalAsync(userId, () => _friendsCenterApi.DeclineInvitationAsync(userId), viewContext, token);
    }

    /// <summary>
    /// Same flow as accept but with no ignored error code: 104110 has its own popup, other
    /// recoverable failures use 104103, and completion removes userId from the counts.
    /// </summary>
    [NotNull]
    public async Task<IOperationResult> DeclineInvitationInternalAsync(string userId, Func<Task> action, IViewContext viewContext, CancellationToken token) {
      IOperationResult resultDeclineInvitation = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIf<ApiResponseException>(104110, viewContext, token, e => e.ErrorCode == 104110)
        .ShowErrorPopupIfRecoverableException(104103, viewContext, token)
        .Build()
        .ExecuteAsync(action, token);

      if(resultDeclineInvitation.IsCompleted) {
        _invitationsCountRepository.Remove(userId);
      }

      return resultDeclineInvitation;
    }

    [NotNull]
    public Task<IOperationResult> UnfriendUserAsync(string userId, string source, IViewContext viewContext, CancellationToken token) {
      return UnfriendUserInternalAsync(() => _friendsCenterApi.UnfriendUserAsync(userId, source), viewContext, token);
    }

    [NotNull]
    public Task<IOperationResult> UnfriendUserAsync(string userId, IViewContext viewContext, CancellationToken token) {
      return UnfriendUserInternalAsync(() => _friendsCenterApi.UnfriendUserAsync(userId), viewContext, token);
    }
    
    /// <summary>
    /// Unfriending touches no local state and registers only the connection-lost popup and the
    /// generic recoverable popup 104105, with no API error code singled out.
    /// </summary>
    [NotNull]
    public Task<IOperationResult> UnfriendUserInternalAsync(Func<Task> action, IViewContext viewContext, CancellationToken token) {
      return _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104105, viewContext, token)
        .Build()
        .ExecuteAsync(action, token);
    }

    /// <summary>
    /// Marks invitations as viewed on the server; the local counts are marked all viewed only after
    /// the call completed.
    /// </summary>
    public async Task<IOperationResult> ViewUserInvitationsAsync(IViewContext viewContext, CancellationToken token) {
      IOperationResult viewUserInvitationsResult = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104106, viewContext, token)
        .Build()
        .ExecuteAsync(() => _friendsCenterApi.ViewUserInvitationAsync(), token);

      if (viewUserInvitationsResult.IsCompleted) {
        _invitationsCountRepository.MarkAllViewed();
      }

      return viewUserInvitationsResult;
    }

    /// <summary>
    /// The two overloads differ only in passing source; both route through
    /// GetUserDataInternalAsync, which also hands userId to the converter.
    /// </summary>
    [NotNull]
    public Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, IViewContext viewContext, CancellationToken token) {
      return GetUserDataInternalAsync(userId, () => _friendsCenterApi.GetUserAsync(userId), viewContext, token);
    }

    [NotNull]
    public Task<OperationResult<FriendsCenterUserModel>> GetUserDataAsync(string userId, string source, IViewContext viewContext, CancellationToken token) {
      return GetUserDataInternalAsync(userId, () => _friendsCenterApi.GetUserAsync(userId, source), viewContext, token);
    }

    [NotNull]
    public Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsAsync(IViewContext viewContext, int offset, int size, CancellationToken token) {
      // No name filter here; this calls the non-V2 endpoint with offset and size only.
      Func<Task<FriendsCenterFriendsResponse>> getFunc = () => _friendsCenterApi.GetFriendsAsync(offset, size);
      return GetFriendsInternalAsync(viewContext, getFunc, token);
    }

    [NotNull]
    public Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsV2Async(IViewContext viewContext, int offset, int size,
      string name, CancellationToken token) {
      // Empty and null names both become null, so the lambda below passes null for either.
      if (string.IsNullOrEmpty(name))
        name = null;

      // The lambda captures offset, size and name; GetFriendsInternalAsync applies the same 104202
      // handling as GetFriendsAsync.
      Func<Task<FriendsCenterFriendsResponse>> getFunc = () => _friendsCenterApi.GetFriendsV2Async(offset, size, name);
      return GetFriendsInternalAsync(viewContext, getFunc, token);
    }

    /// <summary>
    /// Fetches pending invitations, converts each DTO with ToInvitationModel and stores the result
    /// in the repository, so the list and the counts come from one response.
    /// </summary>
    public async Task<OperationResult<FriendsCenterInvitationsData>> GetPendingInvitationsAsync(IViewContext viewContext, CancellationToken token) {
      OperationResult<FriendsCenterPendingInvitationsResponse> pendingInvitationsResult = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104203, viewContext, token)
        .Build<FriendsCenterPendingInvitationsResponse>()
        .ExecuteAsync(() => _friendsCenterApi.GetPendingInvitationsAsync(), token);

      if(pendingInvitationsResult.IsCompleted) {
        FriendsCenterPendingInvitationsResponse response = pendingInvitationsResult.Result;
        // Select keeps server order; for example, totalCount 5 and totalViewedCount 3 pass
        // unchanged into the data object that the repository receives.
        var result = new FriendsCenterInvitationsData(response.invitations.Select(_socialNetworkFriendsDataConverter.ToInvitationModel).ToList(),
            response.totalCount, response.totalViewedCount);
        _invitationsCountRepository.Set(result);
        return new OperationResult<FriendsCenterInvitationsData>(result);
      }

      // A failed or cancelled fetch returns an empty result and leaves the repository untouched.
      return new OperationResult<FriendsCenterInvitationsData>();
    }

    /// <summary>
    /// Consent and sync info go through the sync-friends API rather than the friends-center API;
    /// only the popup code differs from the other simple calls.
    /// </summary>
    public Task<IOperationResult> SendConsentAsync(IViewContext viewContext, CancellationToken token) {
      return _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104301, viewContext, token)
        .Build()
        .ExecuteAsync(() => _syncFriendsApi.SendConsentAsync(), token);
    }

    /// <summary>
    /// Returns the converted sync info on completion and an empty result otherwise; popup code
    /// 104302 covers recoverable failures.
    /// </summary>
    public async Task<OperationResult<FriendsCenterSyncInfoModel>> GetSyncInfoAsync(IViewContext viewContext, CancellationToken token) {
      OperationResult<FriendsCenterSyncInfoResponse> syncInfoResult = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104302, viewContext, token)
        .Build<FriendsCenterSyncInfoResponse>()
        .ExecuteAsync(() => _syncFriendsApi.GetSyncInfoAsync(), token);

      if(syncInfoResult.IsCompleted) {
        return new OperationResult<FriendsCenterSyncInfoModel>(_socialNetworkFriendsDataConverter.ToSyncInfoModel(syncInfoResult.Result));
      }

      return new OperationResult<FriendsCenterSyncInfoModel>();
    }

    /// <summary>
    /// The return type is fully qualified because the model lives in Bsn.SyncFbFriends.Models; the
    /// friends-center response is converted by ToFriendToSyncModel.
    /// </summary>
    public async Task<OperationResult<Bsn.SyncFbFriends.Models.FriendsToSyncModel>> GetFriendsToSyncAsync(IViewContext viewContext, CancellationToken token) {
      OperationResult<FriendsCenterFriendsToSyncResponse> friendsToSyncResult = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104305, viewContext, token)
        .Build<FriendsCenterFriendsToSyncResponse>()
        .ExecuteAsync(() => _friendsCenterApi.GetFriendsToSyncAsync(), token);

      if(friendsToSyncResult.IsCompleted) {
        return new OperationResult<Bsn.SyncFbFriends.Models.FriendsToSyncModel>(_socialNetworkFriendsDataConverter.ToFriendToSyncModel(friendsToSyncResult.Result));
      }

      return new OperationResult<Bsn.SyncFbFriends.Models.FriendsToSyncModel>();
    }

    /// <summary>
    /// Sends all chosen userIds in one call; no local state changes, and the result only reports
    /// how the call ended.
    /// </summary>
    public Task<IOperationResult> SyncFriendsAsync(string[] userIds, IViewContext viewContext, CancellationToken token) {
      return _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104306, viewContext, token)
        .Build()
        .ExecuteAsync(() => _friendsCenterApi.SyncFriendsAsync(userIds), token);
    }

    /// <summary>
    /// Silent request with code 104307 and no view context, so no popup is configured here; the
    /// count is converted only on completion.
    /// </summary>
    public async Task<OperationResult<FriendCenterSyncCountModel>> GetFriendsToSyncCountAsync(CancellationToken token) {
      OperationResult<FriendsCenterSyncFriendsResponse> friendsToSyncResult = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ForSilentRequest(104307)
        .Build<FriendsCenterSyncFriendsResponse>()
        .ExecuteAsync(() => _friendsCenterApi.GetFriendsToSyncCountAsync(), token);

      if(friendsToSyncResult.IsCompleted) {
        return new OperationResult<FriendCenterSyncCountModel>(_socialNetworkFriendsDataConverter.ToSyncCountModel(friendsToSyncResult.Result));
      }

      return new OperationResult<FriendCenterSyncCountModel>();
    }

    /// <summary>
    /// Unlike the friends-center calls above, both inventory methods use the retry variant of the
    /// connection-lost handler and return the raw response without conversion.
    /// </summary>
    [NotNull]
    public Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryAsync(string userId, IViewContext viewContext, CancellationToken token) {
      return _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(15101, viewContext, token)
        .Build<FriendsCenterInventoryResponse>()
        .ExecuteAsync(() => _friendsCenterApi.GetInventoryAsync(userId), token);
    }

    /// <summary>
    /// Same as GetInventoryAsync but against the V2 endpoint, with popup code 15102.
    /// </summary>
    [NotNull]
    public Task<OperationResult<FriendsCenterInventoryResponse>> GetInventoryV2Async(string userId, IViewContext viewContext, CancellationToken token) {
      return _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(15102, viewContext, token)
        .Build<FriendsCenterInventoryResponse>()
        .ExecuteAsync(() => _friendsCenterApi.GetInventoryV2Async(userId), token);
    }

    /// <summary>
    /// Silent request. A call that did not complete (IsCancelled is true for any such outcome), or a
    /// completed one with no friend, yields an empty result.
    /// </summary>
    public async Task<OperationResult<FriendsCenterMapJoinFriendModel>> GetFriendsCenterMapJoinDataAsync(CancellationToken token) {
      // Silent request code 111 is shared with SendMapJoinTooltipViewedAsync.
      OperationResult<FriendsCenterMapJoinDataResponse> response = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ForSilentRequest(111)
        .Build<FriendsCenterMapJoinDataResponse>()
        .ExecuteAsync(() => _friendsCenterApi.GetMapJoinFriendDataAsync(), token);

      // A completed call with no friend is treated like a cancelled one, so the converter is not
      // called with a missing friend in that case.
      if(response.IsCancelled || (response.IsCompleted && response.Result.friend == null)) {
        return new OperationResult<FriendsCenterMapJoinFriendModel>();
      }

      // Reached for a completed response that has a friend; CreateMapJoinModel builds the model
      // from the whole response.
      return new OperationResult<FriendsCenterMapJoinFriendModel>(_socialNetworkFriendsDataConverter.CreateMapJoinModel(response.Result));
    }

    /// <summary>
    /// Reports the map-join tooltip as viewed, with no payload and no local state change, using the
    /// same silent code 111.
    /// </summary>
    public Task<IOperationResult> SendMapJoinTooltipViewedAsync(CancellationToken token) {
      return _networkExecutionStrategyBuilderFactory.Invoke()
        .ForSilentRequest(111)
        .Build()
        .ExecuteAsync(() => _friendsCenterApi.SendMapJoinTooltipViewedAsync(), token);
    }

    /// <summary>
    /// Shared by GetFriendsAsync and GetFriendsV2Async: runs whichever fetch lambda it is given
    /// under popup code 104202 and converts the whole response, counts included, with
    /// ToFriendsModel.
    /// </summary>
    [NotNull]
    private async Task<OperationResult<FriendsCenterFriendsModel>> GetFriendsInternalAsync(IViewContext viewContext, [NotNull] Func<Task<FriendsCenterFriendsResponse>> getFunc,
      CancellationToken token) {
      OperationResult<FriendsCenterFriendsResponse> getFriendsResult = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104202, viewContext, token)
        .Build<FriendsCenterFriendsResponse>()
        .ExecuteAsync(getFunc, token);

      if(getFriendsResult.IsCompleted) {
        return new OperationResult<FriendsCenterFriendsModel>(_socialNetworkFriendsDataConverter.ToFriendsModel(getFriendsResult.Result));
      }

      return new OperationResult<FriendsCenterFriendsModel>();
    }

    /// <summary>
    /// Shared by both GetUserDataAsync overloads; userId goes to ToUserModel together with the
    /// response.
    /// </summary>
    [NotNull]
    private async Task<OperationResult<FriendsCenterUserModel>> GetUserDataInternalAsync(string userId, [NotNull] Func<Task<FriendsCenterUserResponse>> getUserFunc,
      IViewContext viewContext, CancellationToken token) {
      OperationResult<FriendsCenterUserResponse> getUserResult = await _networkExecutionStrategyBuilderFactory.Invoke()
        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
        .ShowErrorPopupIfRecoverableException(104201, viewContext, token)
        .Build<FriendsCenterUserResponse>()
        .ExecuteAsync(getUserFunc, token);
      if(getUserResult.IsCompleted) {
        return new OperationResult<FriendsCenterUserModel>(_socialNetworkFriendsDataConverter.ToUserModel(getUserResult.Result, userId));
      }

      return new OperationResult<FriendsCenterUserModel>();
    }
  }
}
