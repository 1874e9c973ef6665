/*
 * Sends mini game calls to the server through the request conveyor. PerformStepAsync looks up or
 * creates an RpcAddress for the step's endpoint string and sends a request carrying the session
 * id, city, bet and game type. SendTooltipImpressionAsync uses one static address that expects
 * null data. Both methods hand the conveyor a request-building delegate instead of a ready
 * request.
 */
using System.Threading.Tasks;

using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;

using BB.Features.Communication;

namespace BB.Bingo.RoomModules.MiniGames.Common.Communication
{
  internal class MiniGameApi : IMiniGameApi
  {
    /// <summary>
    /// Keyed by endpoint string. Entries are added on first use and never removed, so each distinct
    /// endpoint gets one RpcAddress for the life of this instance, and each of those addresses
    /// shares _communicator.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, RpcAddress> _rpcCache;
    private readonly ServerSession _serverSession;
    private readonly IRequestConveyor _conveyor;

    private static readonly RpcAddress TooltipImpressionRpc =
      new RpcAddress( new ServerCommunicator(), "minigame/tooltipImpression" )
        .WithExpectNullData();
    
    private readonly ServerCommunicator _communicator;

    public MiniGameApi( ServerSession serverSession, IRequestConveyor conveyor )
    {
      _rpcCache = new System.Collections.Generic.Dictionary<string, RpcAddress>();
      _serverSession = serverSession;
      _conveyor = conveyor;
      _communicator = new ServerCommunicator();
    }

    public Task<MiniGameResponse> PerformStepAsync( MiniGameStepInfo stepInfo )
    {
      // The session id is read whenever the conveyor invokes this delegate, not when
      // PerformStepAsync is called.
      MiniGameRequest ConstructRequest()
      {
        return new MiniGameRequest
        {
          sid = _serverSession.SessionId,
          city_id = stepInfo.CityId,
          bet_id = stepInfo.BetId.ToString(),
          minigame = stepInfo.Type.ToString()
        };
      }

      if ( !_rpcCache.TryGetValue( stepInfo.Endpoint, out var rpc ) )
      {
        rpc = new RpcAddress( _communicator, stepInfo.Endpoint );
        _rpcCache[ stepInfo.Endpoint ] = rpc;
      }

      return _conveyor.MakeRequestAsync<MiniGameResponse>( rpc,
        ConstructRequest, new RequestExecutionParams( false ) );
    }

    public Task<MiniGameTooltipImpressionResponse> SendTooltipImpressionAsync()
    {
      MiniGameTooltipImpressionRequest ConstructRequest()
      {
        return new MiniGameTooltipImpressionRequest
        {
          sid = _serverSession.SessionId,
        };
      }
      return _conveyor.MakeRequestAsync<MiniGameTooltipImpressionResponse>( TooltipImpressionRpc,
        ConstructRequest, new RequestExecutionParams( false ) );
    }
  }
}
