/*
 * Sends the two player-tournament server calls, fetching a tournament's data and processing its
 * rewards, through an injected request conveyor. Each public method pairs a fixed RPC address with
 * a callback that builds the request body, filling in the current server session id and the given
 * tournament id. The conveyor decides when that callback runs, so the session id is read at that
 * moment rather than when this object is built or the method is called.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;


namespace BB.Features.PlayerTournament.Communication
{
    internal class TournamentApi : ITournamentApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        /// <summary>
        /// Built once per type and shared by every instance; each address wraps its own new
        /// ServerCommunicator and a fixed route path.
        /// </summary>
        private static readonly RpcAddress GetTournamentDataRpc = new RpcAddress( new ServerCommunicator() , "playerTournament/getTournamentData" );
        private static readonly RpcAddress ProcessRewardsRpc = new RpcAddress( new ServerCommunicator() , "playerTournament/processRewards" );

        public TournamentApi( ServerSession serverSession , IRequestConveyor requestConveyor )
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task <PlayerTournamentDto > GetTournamentDataAsync( int tournamentId )
        {
            return _requestConveyor.MakeRequestAsync < PlayerTournamentDto >( GetTournamentDataRpc ,
                                                                              () =>
                                                                              {
                                                                                  // The body is built inside a lambda, so
                                                                                  // _serverSession.SessionId is read each time the
                                                                                  // conveyor invokes it, not when
                                                                                  // GetTournamentDataAsync is called; the snake_case
                                                                                  // field names are those of this request type.
                                                                                  return new GetTournamentDataRequest()
                                                                                         {
                                                                                                 sid = _serverSession.SessionId ,
                                                                                                 tournament_id = tournamentId
                                                                                         };
                                                                              } );
        }

        public Task <TournamentProcessRewardsResponse > ProcessRewardsAsync( int tournamentId )
        {
            return _requestConveyor.MakeRequestAsync < TournamentProcessRewardsResponse >( ProcessRewardsRpc ,
                                                                                           () =>
                                                                                           {
                                                                                               // Same pattern as GetTournamentDataAsync, but this
                                                                                               // request type names its id field tournamentId, and
                                                                                               // the reply is parsed as
                                                                                               // TournamentProcessRewardsResponse.
                                                                                               return new TournamentProcessRewardsRequest()
                                                                                                      {
                                                                                                              sid = _serverSession.SessionId ,
                                                                                                              tournamentId = tournamentId
                                                                                                      };
                                                                                           } );
        }
    }
}
