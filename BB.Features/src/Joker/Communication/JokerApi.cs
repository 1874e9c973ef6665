/*
 * Sends a joker exchange request to the server through the request conveyor. Each request carries
 * the session id along with the item id, feature id and feature uid. The RPC address is one static
 * instance shared by every JokerApi.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;

namespace BB.Features.Joker.Communication
{
    internal class JokerApi : IJokerApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public JokerApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<JokerExchangeResponseDto> ExchangeAsync(int itemId, int featureId, int featureUid)
        {
            // The session id is read inside the lambda, so it is taken when the conveyor calls the
            // lambda, not when ExchangeAsync is called; passing CancellationToken.None means the
            // caller cannot cancel this request.
            return _requestConveyor.MakeRequestAsync<JokerExchangeResponseDto>(ExchangeRpc, () =>
            {
                return new JokerExchangeRequestDto
                {
                    sid = _serverSession.SessionId,
                    item_id = itemId,
                    feature_id = featureId,
                    feature_uid = featureUid
                };
            }, new RequestExecutionParams(false), CancellationToken.None);
        }

        private static readonly RpcAddress ExchangeRpc = new RpcAddress(new ServerCommunicator(), "joker/exchange");
    }
}
