/*
 * Sends the two consent-related friend-sync RPCs through the request conveyor, each with a body
 * that carries only the current session id. Both calls share MakeResponseAsync and expect a
 * FriendsCenterSyncInfoResponse; SendConsentAsync returns it as a plain Task, so its content is
 * dropped.
 */
using System.Threading.Tasks;
using ApiCommunication.Network;
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Communication;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using Core.Http;

namespace BB.Features.SocialNetwork.Friends.Communication {

  public class SocialNetworkSyncFriendsApi : ISocialNetworkSyncFriendsApi {
    /// <summary>
    /// Static addresses shared by all instances; each was created with its own ServerCommunicator
    /// and places the request in the body.
    /// </summary>
    private static readonly RpcAddress ConsentRpc = new RpcAddress(new ServerCommunicator(), "friendsCenter/gaveConsent", RequestPlacement.Body);
    private static readonly RpcAddress SyncInfoRpc = new RpcAddress(new ServerCommunicator(), "friendsCenter/getConsent", RequestPlacement.Body);

    private readonly IRequestConveyor _requestConveyor;
    private readonly ServerSession _serverSession;

    public SocialNetworkSyncFriendsApi(IRequestConveyor requestConveyor, ServerSession serverSession) {
      _requestConveyor = requestConveyor;
      _serverSession = serverSession;
    }

    public Task SendConsentAsync() {
      return MakeResponseAsync<FriendsCenterSyncInfoResponse>(ConsentRpc);
    }

    public Task<FriendsCenterSyncInfoResponse> GetSyncInfoAsync() {
      return MakeResponseAsync<FriendsCenterSyncInfoResponse>(SyncInfoRpc);
    }

    private Task<TResponse> MakeResponseAsync<TResponse>(RpcAddress rpc) where TResponse : class {
      // The lambda reads SessionId only when it is invoked, not when this method is called.
      return _requestConveyor.MakeRequestAsync<TResponse>(rpc,
        () => new SocialNetworkSyncRequest() {
          sid = _serverSession.SessionId
        }, new RequestExecutionParams(false));
    }
    
  }

}
