/*
 * Wraps the two friend-points contest calls to the gateway: reading the contest info and claiming
 * milestone rewards. Each method sends its request through the shared request conveyor using a
 * fixed RPC address, then checks the error field of the typed gateway response. If that field is
 * set, the method throws; otherwise the gateway response is returned where the feature's response
 * type is expected.
 */
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.BingoPoints.BingoPointsService.Dto;
using BB.Features.BingoPoints.BingoPointsService.Dto.Zuul;
using BB.Features.Zuul;
using Core.Http;
using Telrania.Http.Request;

namespace BB.Features.BingoPoints.BingoPointsService.Zuul
{
    class ZuulBingoPointsApi : IBingoPointsApi
    {
        /// <summary>
        /// This is the only dependency; transport, tokens and serialization are all left to the
        /// conveyor.
        /// </summary>
        private readonly IZuulRequestConveyor _zuulRequestConveyor;

        public ZuulBingoPointsApi(IZuulRequestConveyor zuulRequestConveyor)
        {
            _zuulRequestConveyor = zuulRequestConveyor;
        }

        /// <summary>
        /// The info is read with a GET and query parameters; claiming uses a PUT that sends
        /// milestoneIds in the body. Both require an auth token.
        /// </summary>
        private static readonly ZuulRpcAddress GetBingoPointsInfoRpc = new ZuulRpcAddress(
            "api/v1/friend-points/public/contest", RequestPlacement.Query, HttpMethod.Get, isRequiresToken: true);

        private static readonly ZuulRpcAddress CollectBingoPointsRewardsRpc = new ZuulRpcAddress(
            "api/v1/friend-points/public/contest/milestones", RequestPlacement.Body, HttpMethod.Put, isRequiresToken: true);

        public async Task<GetBingoPointsInfoResponse> GetBingoPointsInfoAsync()
        {
            // The lambda builds the request only when the conveyor asks for it; the info request
            // carries no fields.
            var response = await _zuulRequestConveyor.MakeRequestAsync<GetBingoPointsInfoZuulResponse>(GetBingoPointsInfoRpc, () => new GetBingoPointsInfoRequest());
            // A non-empty error string in an otherwise successful response becomes an
            // ApiResponseException that carries the feature's error code.
            HandleResponseErrors(response.error, GetBingoPointsInfoRpc.RpcMethod, 15502);
            return response;
        }

        public async Task<CollectBingoPointsRewardsResponse> CollectBingoPointsRewardsAsync(int[] rewardIds)
        {
            // The reward ids are passed on as milestoneIds exactly as given; they are not checked
            // or copied here.
            var response = await _zuulRequestConveyor.MakeRequestAsync<CollectBingoPointsRewardsZuulResponse>(CollectBingoPointsRewardsRpc, () => new CollectBingoPointsRewardsRequest { milestoneIds = rewardIds});
            // 15503 is the same code that ZuulBingoPointsService reports as
            // CollectRewardsErrorCode.
            HandleResponseErrors(response.error, CollectBingoPointsRewardsRpc.RpcMethod, 15503);
            return response;
        }

        /// <summary>
        /// Null and empty both count as success; any other string, even whitespace, throws.
        /// </summary>
        private static void HandleResponseErrors(string error, string rpcMethod, int errorCode)
        {
            if (!string.IsNullOrEmpty(error))
            {
                throw new ApiResponseException(rpcMethod, errorCode, error);
            }
        }
    }
}
