/*
 * Sends the online-friends request through the injected Zuul request conveyor and returns its body
 * as OnlineFriendsDto. It does no error or cancellation handling of its own;
 * NfcPlayingFriendsCommunicationService wraps it in a network execution strategy.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication.Models;
using BB.Features.Zuul;
using Core.Http;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication
{
  public class NfcPlayingFriendsApi : INfcPlayingFriendsApi
  {
    private static readonly ZuulRpcAddress GetOnlineFriendsRpc =
      new("public/v1/online-friends", RequestPlacement.FrontEnd);

    private readonly IZuulRequestConveyor _requestConveyor;

    public NfcPlayingFriendsApi(IZuulRequestConveyor requestConveyor)
    {
      _requestConveyor = requestConveyor;
    }

    public Task<OnlineFriendsDto> GetOnlineFriendsIdsAsync()
    {
      return _requestConveyor.MakeRequestAsync<OnlineFriendsDto>(GetOnlineFriendsRpc);
    }
  }
}
