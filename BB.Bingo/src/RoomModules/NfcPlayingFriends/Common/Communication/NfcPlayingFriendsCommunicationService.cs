/*
 * Runs the online-friends request through a network execution strategy and reduces the response to
 * its array of ids.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication
{
  public class NfcPlayingFriendsCommunicationService : INfcPlayingFriendsCommunicationService
  {
    private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilder;
    private readonly INfcPlayingFriendsApi _playingFriendsApi;

    public NfcPlayingFriendsCommunicationService(Func<INetworkExecutionStrategyBuilder> strategyBuilder,
        INfcPlayingFriendsApi playingFriendsApi)
    {
      _strategyBuilder = strategyBuilder;
      _playingFriendsApi = playingFriendsApi;
    }

    public async Task<OperationResult<string[]>> GetOnlineFriendsIdsAsync(CancellationToken token)
    {
      // A new strategy is built on every call and set up as a silent request, with the code passed
      // as given. The token goes to ExecuteAsync, not to the API call itself.
      var result = await _strategyBuilder()
        .ForSilentRequest(104401)
        .Build<Models.OnlineFriendsDto>()
        .ExecuteAsync(() =>
          _playingFriendsApi.GetOnlineFriendsIdsAsync(),
        token);
      
      // A cancelled execution becomes a result with no value; otherwise the ids array is passed on
      // exactly as it came in the response.
      return result.IsCancelled ? new OperationResult<string[]>() : new OperationResult<string[]>(result.Result.onlineFriendIds);
    }
  }
}
