/*
 * Sends user-endpoint requests to the server through the request conveyor, one static RPC address
 * per endpoint. Each public method hands the conveyor a factory that builds the request body, and
 * each body carries the session id from the shared ServerSession. Most methods return the
 * conveyor's task directly. CheckUpdatesAsync alone awaits first, to gather the feature ids and
 * the notification status; SessionUpdateService calls it with its current trigger source.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Analytics.AppsFlyer;
using BB.Features.Communication.User.Model;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Notifications;
using BB.Environment;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using BB.Features.Communication.Common.Model;
using Facebook;
using XLog;

namespace BB.Features.Communication.User
{
  public class UserApi : IUserApi
  {
    /// <summary>
    /// Each endpoint gets its own communicator, created once per process. The ones marked
    /// WithExpectNullData accept a response with no data.
    /// </summary>
    private static readonly RpcAddress CheckUpdatesRpc = new RpcAddress(new ServerCommunicator(), "user/checkUpdates");
    private static readonly RpcAddress UpdatePrivacyRpc = new RpcAddress(new ServerCommunicator(), "user/preferences");
    private static readonly RpcAddress SetFlagRpc = new RpcAddress(new ServerCommunicator(), "user/setFlag");
    private static readonly RpcAddress UpdateEquipmentRpc = new RpcAddress(new ServerCommunicator(), "user/updateEquipment").WithExpectNullData();
    private static readonly RpcAddress GetMultipliersRpc = new RpcAddress(new ServerCommunicator(), "user/getMultipliers").WithExpectNullData();
    private static readonly RpcAddress OAuthUpdatesRpc = new RpcAddress(new ServerCommunicator(), "user/updateOAuthToken");
    private static readonly RpcAddress SendOpenUrlRpc = new RpcAddress(new ServerCommunicator(), "user/sendOpenUrl");
    private static readonly RpcAddress GrantGiftRpc = new RpcAddress(new ServerCommunicator(), "user/checkAndGrantGift");
    private static readonly RpcAddress UpdateEmailRpc = new RpcAddress(new ServerCommunicator(), "user/verifyEmail");
    private static readonly RpcAddress GetEmailVerificationRewardRpc = new RpcAddress(new ServerCommunicator(), "user/getEmailVerificationReward");

    /// <summary>
    /// The same ServerSession given to SessionUpdateService; only its readonly SessionId and
    /// OneRewardInfo are read here, so token updates do not affect these requests.
    /// </summary>
    private readonly ServerSession _serverSession;
    private readonly IRequestConveyor _conveyor;
    private readonly IFeaturesFetcher _featuresFetcher;
    private readonly IAppsFlyer _appsFlyer;
    private readonly IPushNotificationsTokenProvider _notificationsTokenProvider;

    /// <summary>
    /// Stores its dependencies without null checks, so a missing one fails only when a method first
    /// uses it.
    /// </summary>
    public UserApi(
      ServerSession serverSession,
      IRequestConveyor conveyor,
      IFeaturesFetcher featuresFetcher,
      IAppsFlyer appsFlyer,
      IPushNotificationsTokenProvider notificationsTokenProvider)
    {
      _serverSession = serverSession;
      _conveyor = conveyor;
      _featuresFetcher = featuresFetcher;
      _appsFlyer = appsFlyer;
      _notificationsTokenProvider = notificationsTokenProvider;
    }

    /// <summary>
    /// The feature list and notification status are gathered before the request and reused on every
    /// attempt. The request body is built lazily from the conveyor's factory.
    /// </summary>
    public async Task<CheckUpdatesResponse> CheckUpdatesAsync(CheckUpdatesTriggerSource triggerSource = CheckUpdatesTriggerSource.None)
    {
      // Only the ids of the fetched features are sent; if nothing is fetched, an empty array goes
      // out.
      var knownFeatures = _featuresFetcher.FetchAll().Select(m => m.Id).ToArray();
      // Awaited before the request is made, so a slow status lookup delays the whole update check.
      var notificationsStatus = await _notificationsTokenProvider.GetNotificationsStatusAsync();
      // lobbyTrigger is true only for the Lobby source; every other source, None included, sends
      // false. The reward tier goes back as the number login gave, even for an id the enum has no
      // name for.
      return await _conveyor.MakeRequestAsync<CheckUpdatesResponse>(CheckUpdatesRpc, () =>
        new CheckUpdatesRequest
        {
          sid = _serverSession.SessionId,
          gcVersion = 2,
          features = knownFeatures,
          systemFeaturesOnly = 0,
          lobbyTrigger = triggerSource == CheckUpdatesTriggerSource.Lobby,
          one_reward_tier = (int) _serverSession.OneRewardInfo.Tier,
          appsflyerId = _appsFlyer.AppsFlyerId,
          areNotificationsEnabled = (int) notificationsStatus
        });
    }

    public Task<UpdatePrivacyResponse> UpdatePrivacyAsync(int accessLevel)
    {
      // accessLevel is forwarded as given, with no range check here.
      return _conveyor.MakeRequestAsync<UpdatePrivacyResponse>(UpdatePrivacyRpc, () =>
        new UpdatePrivacyRequest
        {
          sid = _serverSession.SessionId,
          game_component_id = 1,
          access_level = accessLevel
        });
    }

    public Task<SetFlagResponse> SetFlagAsync(string flagId)
    {
      return _conveyor.MakeRequestAsync<SetFlagResponse>(SetFlagRpc, () =>
        new SetFlagRequest
        {
          sid = _serverSession.SessionId,
          flag = flagId
        });
    }

    public Task<UserMultipliersResponse> GetMultipliersAsync()
    {
      // The body is just the session id, since this endpoint takes no other parameters.
      return _conveyor.MakeRequestAsync<UserMultipliersResponse>(GetMultipliersRpc, () =>
        new AuthenticatedRequest()
        {
          sid = _serverSession.SessionId
        });
    }

    public Task<OAuthUpdateResponse> UpdateOAuthAsync(string accessToken)
    {
      // The token is forwarded unchanged; this call does not update the tokens held in
      // ServerSession.
      return _conveyor.MakeRequestAsync<OAuthUpdateResponse>(OAuthUpdatesRpc, () =>
        new OAuthUpdateRequest
        {
          sid = _serverSession.SessionId,
          oAuthToken = accessToken
        });
    }

    public Task SendOpenUrlAsync(string url)
    {
      // Typed as object and returned as a plain Task, so callers can wait for the call but get no
      // result.
      return _conveyor.MakeRequestAsync<object>(SendOpenUrlRpc, () =>
        new SendOpenUrlRequest
        {
          sid = _serverSession.SessionId,
          url = url
        });
    }

    public Task<GrantingGiftResponse> GrantGiftAsync(Dictionary<string, object> giftContext, ulong featureId,
      ulong featureComponentId)
    {
      // featureId is sent as a decimal string, so 42 becomes "42", while featureComponentId stays
      // numeric. giftContext is placed in the request as the same dictionary, not a copy.
      return _conveyor.MakeRequestAsync<GrantingGiftResponse>(GrantGiftRpc, () =>
        new GrantingGiftRequest()
        {
          sid = _serverSession.SessionId,
          giftContext = giftContext,
          featureId = featureId.ToString(),
          featureComponentId = featureComponentId
        });
    }
    
    public Task<UpdateEmailResponse> UpdateEmailAsync(string email)
    {
      // The email is sent as given; no format check is made here.
      return _conveyor.MakeRequestAsync<UpdateEmailResponse>(UpdateEmailRpc, () =>
        new UpdateEmailRequest
        {
          sid = _serverSession.SessionId,
          email = email
        });
    }

    public Task<GetEmailVerificationRewardResponse> GetEmailVerificationRewardAsync()
    {
      // The body holds only the session id, the same as GetMultipliersAsync.
      return _conveyor.MakeRequestAsync<GetEmailVerificationRewardResponse>(GetEmailVerificationRewardRpc, () =>
        new GetEmailVerificationRewardRequest()
        {
          sid = _serverSession.SessionId,
        });
    }
    
    public Task<UpdateEquipmentResponse> UpdateEquipmentAsync(IDictionary<string, object> equipment)
    {
      // Copies the caller's dictionary before adding sid, so the input is not changed. A "sid" key
      // already in it is overwritten.
      return _conveyor.MakeRequestAsync<UpdateEquipmentResponse>(UpdateEquipmentRpc, () => 
        new Dictionary<string, object>(equipment) { ["sid"] = _serverSession.SessionId });
    }
  }
}
