/*
 * Wraps seven PvP server calls, one public method each, as requests handed to an injected Zuul
 * request conveyor. Each method pairs a fixed static ZuulRpcAddress, which sets the path, the HTTP
 * verb and whether arguments go in the body or the query, with a lambda that builds the request
 * DTO from the method's arguments. The conveyor is the only instance state and is set once in the
 * constructor. The methods share nothing else, so nothing in this class imposes an order on the
 * calls.
 */
using System.Threading.Tasks;

using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.Core.Communication.Dtos.Impressions;
using BB.Features.Zuul;

using Core.Http;
using Telrania.Http.Request;

namespace BB.Features.Pvp.Core.Communication.Api
{
    /// <summary>
    /// Sends PvP RPCs through the Zuul conveyor; every request carries the event id.
    /// </summary>
    internal class PvpApi : IPvpApi
    {
        /// <summary>
        /// Relative RPC paths, each used by exactly one ZuulRpcAddress below, so editing one
        /// reroutes only that call.
        /// </summary>
        private const string ArenaPurchaseRpcMethod = "pvp/public/api/v1/lobby/arenaPurchase";
        private const string GetLobbyRpcMethod = "pvp/public/api/v1/lobby/lobbyData";
        private const string ProcessDuelResultsRpcMethod = "pvp/public/api/v1/duel/processResults";
        private const string SendImpressionRpcMethod = "pvp/public/api/v1/impression/record";
        private const string CompleteTutorialRpcMethod = "pvp/public/api/v1/tutorial/complete";
        private const string CloseRpcMethod = "pvp/public/api/v1/lobby/close";
        /// <summary>
        /// Ticket purchase uses the balance/features endpoint with a GET, and its arguments go in
        /// the query.
        /// </summary>
        private const string BuyTicketsRpcMethod = "pvp/public/api/v1/balance/features";

        /// <summary>
        /// Stores the conveyor that every method sends through; it is not checked for null here, so
        /// a null value surfaces as a NullReferenceException on the first call.
        /// </summary>
        public PvpApi(IZuulRequestConveyor zuulRequestConveyor)
        {
            _zuulRequestConveyor = zuulRequestConveyor;
        }

        public Task<PvpArenaPurchaseResponse> PurchaseArenaAsync(int id, int arenaId)
        {
            // The request body is given as a factory, so the conveyor builds it on each send.
            return _zuulRequestConveyor.MakeRequestAsync<PvpArenaPurchaseResponse>(
                ArenaPurchaseRpc,
                () => new PvpArenaPurchaseRequest
                {
                    id = id,
                    arenaId = arenaId
                });
        }

        /// <summary>
        /// Shares its response type with CompleteTutorialAsync, so the converter's duel-results
        /// method can take either result.
        /// </summary>
        public Task<PvpDuelResultsResponse> ProcessDuelResultsAsync(int id, string gameId)
        {
            return _zuulRequestConveyor.MakeRequestAsync<PvpDuelResultsResponse>(
                ProcessDuelResultsRpc,
                () => new PvpProcessDuelResultsRequest
                {
                    id = id,
                    gameId = gameId
                });
        }

        /// <summary>
        /// Returns a duel-results response rather than a tutorial-specific type, so callers can
        /// handle it like a processed duel.
        /// </summary>
        public Task<PvpDuelResultsResponse> CompleteTutorialAsync(int id)
        {
            return _zuulRequestConveyor.MakeRequestAsync<PvpDuelResultsResponse>(
                CompleteTutorialRpc,
                () => new PvpCompleteTutorialRequest
                {
                    id = id
                });
        }

        /// <summary>
        /// The impression enum is sent as its underlying int, so renumbering enum members changes
        /// what the server receives.
        /// </summary>
        public Task SendImpressionAsync(int id, PvpImpressions impression)
        {
            // No response payload is used, so the result is typed as object.
            return _zuulRequestConveyor.MakeRequestAsync<object>(
                SendImpressionRpc,
                () => new PvpSendImpressionRequest
                {
                    id = id,
                    impression = (int)impression
                });
        }

        /// <summary>
        /// The request holds only the id, like CloseAsync and GetLobbyDataAsync; the address alone
        /// decides that it travels as query arguments.
        /// </summary>
        public Task<PvpBuyTicketsResponse> BuyTicketsAsync(int id)
        {
            return _zuulRequestConveyor.MakeRequestAsync<PvpBuyTicketsResponse>(
                BuyTicketsRpc,
                () => new PvpBuyTicketsRequest
                {
                    id = id
                });
        }

        public Task<PvpCloseResponse> CloseAsync(int id)
        {
            return _zuulRequestConveyor.MakeRequestAsync<PvpCloseResponse>(
                CloseRpc,
                () => new PvpCloseRequest
                {
                    id = id
                });
        }

        /// <summary>
        /// Its response is the input ConvertToEventInfoModel expects, and the same type also comes
        /// back nested as recompletion data inside duel results.
        /// </summary>
        public Task<PvpGetLobbyResponse> GetLobbyDataAsync(int id)
        {
            return _zuulRequestConveyor.MakeRequestAsync<PvpGetLobbyResponse>(
                GetLobbyRpc,
                () => new PvpGetLobbyRequest
                {
                    id = id
                });
        }

        /// <summary>
        /// Addresses are static readonly and built once per type from the const paths; because
        /// those are compile-time constants, declaring these after the methods has no effect on
        /// their values.
        /// </summary>
        private static readonly ZuulRpcAddress ArenaPurchaseRpc = new ZuulRpcAddress(
            rpcMethod: ArenaPurchaseRpcMethod,
            requestPlacement: RequestPlacement.Body,
            httpMethod: HttpMethod.POST);

        /// <summary>
        /// Lobby data is a GET with its id in the query arguments, while the other calls, apart
        /// from ticket purchase, POST a body.
        /// </summary>
        private static readonly ZuulRpcAddress GetLobbyRpc = new ZuulRpcAddress(
            rpcMethod: GetLobbyRpcMethod,
            requestPlacement: RequestPlacement.GetArguments,
            httpMethod: HttpMethod.GET);

        private static readonly ZuulRpcAddress ProcessDuelResultsRpc = new ZuulRpcAddress(
            rpcMethod: ProcessDuelResultsRpcMethod,
            requestPlacement: RequestPlacement.Body,
            httpMethod: HttpMethod.POST);

        private static readonly ZuulRpcAddress SendImpressionRpc = new ZuulRpcAddress(
            rpcMethod: SendImpressionRpcMethod,
            requestPlacement: RequestPlacement.Body,
            httpMethod: HttpMethod.POST);

        private static readonly ZuulRpcAddress CompleteTutorialRpc = new ZuulRpcAddress(
            rpcMethod: CompleteTutorialRpcMethod,
            requestPlacement: RequestPlacement.Body,
            httpMethod: HttpMethod.POST);

        private static readonly ZuulRpcAddress CloseRpc = new ZuulRpcAddress(
            rpcMethod: CloseRpcMethod,
            requestPlacement: RequestPlacement.Body,
            httpMethod: HttpMethod.POST);

        private static readonly ZuulRpcAddress BuyTicketsRpc = new ZuulRpcAddress(
            rpcMethod: BuyTicketsRpcMethod,
            requestPlacement: RequestPlacement.GetArguments,
            httpMethod: HttpMethod.GET);

        /// <summary>
        /// Readonly, so the one conveyor given to the constructor serves every request for this
        /// instance's lifetime.
        /// </summary>
        private readonly IZuulRequestConveyor _zuulRequestConveyor;
    }
}
