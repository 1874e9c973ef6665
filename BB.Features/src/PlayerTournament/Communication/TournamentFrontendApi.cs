/*
 * Calls per-run tournament endpoints on the frontend server through a Zuul request conveyor. Each
 * public method builds a fresh address from the run id and hands it to the conveyor, with the run
 * id placed as a path segment under a shared base route.
 */
using System.Threading.Tasks;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.Zuul;
using Core.Http;
using Telrania.Http.Request;


namespace BB.Features.PlayerTournament.Communication
{
    public class TournamentFrontendApi : ITournamentFrontendApi
    {
        private const string ContestRunsUrl = "bingo-tournament-frontend/public/v1/runs";

        private readonly IZuulRequestConveyor _requestConveyor;

        public TournamentFrontendApi( IZuulRequestConveyor requestConveyor )
        {
            _requestConveyor = requestConveyor;
        }

        public Task < GetContestRunBoardDto > GetContestRunBoardAsync( string runId )
        {
            return _requestConveyor.MakeRequestAsync < GetContestRunBoardDto >( GetContestRunBoardRpc( runId ) );
        }

        public Task < TournamentProcessRewardsResponse > CollectRewardsAsync( string runId )
        {
            return _requestConveyor.MakeRequestAsync < TournamentProcessRewardsResponse >( GetCollectRewardsRpc( runId ) );
        }

        public Task ConfirmLossAsync( string runId )
        {
            // The conveyor call is typed to parse GatewayZuulErrorResponse, but returning it as a
            // plain Task hides that payload, so callers only learn of completion or failure.
            return _requestConveyor.MakeRequestAsync < GatewayZuulErrorResponse >( GetConfirmLoseRpc( runId ) );
        }

        private static ZuulRpcAddress GetContestRunBoardRpc( string runId )
        {
            // For runId "42" this yields bingo-tournament-frontend/public/v1/runs/42/board; runId
            // is inserted as is, and a null one leaves an empty segment. No HTTP method is passed
            // here, unlike the two POST addresses below.
            return new ZuulRpcAddress( $"{ContestRunsUrl}/{runId}/board" ,
                                       RequestPlacement.FrontendServer );
        }

        private static ZuulRpcAddress GetCollectRewardsRpc( string runId )
        {
            return new ZuulRpcAddress( $"{ContestRunsUrl}/{runId}/collect-rewards" ,
                                       RequestPlacement.FrontendServer ,
                                       HttpMethod.POST );
        }

        private static ZuulRpcAddress GetConfirmLoseRpc( string runId )
        {
            return new ZuulRpcAddress( $"{ContestRunsUrl}/{runId}/confirm-lose" ,
                                       RequestPlacement.FrontendServer ,
                                       HttpMethod.POST ,
                                       true );
        }
    }
}
