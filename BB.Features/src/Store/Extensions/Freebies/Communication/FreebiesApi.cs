/*
 * Sends the collect-freebie RPC through the request conveyor. CollectFreebieAsync passes a factory
 * lambda rather than a built DTO. The session id, tile id and context are therefore read whenever
 * the conveyor invokes the lambda, not at the time of the call. The request cannot be cancelled,
 * since CancellationToken.None is passed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Store.Extensions.Freebies.Communication.Dtos;

namespace BB.Features.Store.Extensions.Freebies.Communication
{
    internal class FreebiesApi : IFreebiesApi
    {
        /// <summary>
        /// Static, so every instance shares this one address and communicator.
        /// </summary>
        private static readonly RpcAddress CollectFreebieRpc =
            new RpcAddress(new ServerCommunicator(), "freebies/collectOnStore");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public FreebiesApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<CollectFreebieResponseDto> CollectFreebieAsync(string tileId, IReadOnlyDictionary<string, string> context)
        {
            return _conveyor.MakeRequestAsync<CollectFreebieResponseDto>(CollectFreebieRpc,
                () => new CollectFreebieRequestDto
                {
                    sid = _serverSession.SessionId,
                    tile_id = tileId,
                    context = context,
                },
                new RequestExecutionParams(false),
                CancellationToken.None);
        }
    }
}
