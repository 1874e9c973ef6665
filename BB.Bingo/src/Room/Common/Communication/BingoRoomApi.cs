/*
 * Sends impression records for the bingo room to the server through a request conveyor, stamping
 * each request with the current server session id. Both methods post to the same impression RPC
 * address and differ only in the request and response types they use.
 */
#region

using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Features.Communication;
using Core.Http;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Dtos;

#endregion

namespace BB.Bingo.Room.Common.Communication
{
    internal class BingoRoomApi : IBingoRoomApi
    {
        private readonly IRequestConveyor _conveyor;
        private readonly ServerSession _serverSession;
        /// <summary>
        /// Static, so one address is shared by every instance; the request object's fields are
        /// placed in the query, as RequestObjectQuery selects.
        /// </summary>
        private static readonly RpcAddress ImpressionRpc = new RpcAddress(new ServerCommunicator(), "impression/record", RequestPlacement.RequestObjectQuery);

        public BingoRoomApi(IRequestConveyor conveyor, ServerSession serverSession)
        {
            _conveyor = conveyor;
            _serverSession = serverSession;
        }

        public Task<ImpressionResponse> SendImpressionAsync(string impressionType, int cityId)
        {
            // The request is passed as a factory, so SessionId is read when the conveyor invokes
            // it, not when this method is called.
            return _conveyor.MakeRequestAsync<ImpressionResponse>(ImpressionRpc, () => new ImpressionRequest
            {
                type = impressionType, cityId = cityId, sid = _serverSession.SessionId,
            }, new RequestExecutionParams(false));
        }

        public Task<ObstacleTrailUpdateCompletionTooltipStateResponseDto> UpdateCompletionTooltipStateAsync(int cityId, string obstacleId)
        {
            // The obstacle id is wrapped in a one-element array, so each call reports exactly one
            // ignored obstacle under a fixed type string.
            return _conveyor.MakeRequestAsync<ObstacleTrailUpdateCompletionTooltipStateResponseDto>(ImpressionRpc, () => new ObstacleTrailUpdateCompletionTooltipStateRequestDto
            {
                type = "obstacle_trail_completion_tooltips_shown",
                cityId = cityId,
                ignoredObstacleIds = new[] {obstacleId},
                sid = _serverSession.SessionId,
            }, new RequestExecutionParams(false));
        }
    }
}
