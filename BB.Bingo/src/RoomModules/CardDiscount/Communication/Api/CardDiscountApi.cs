/*
 * Fetches a city's card discount data from the server with the cardDiscount/get RPC, sent through
 * IRequestConveyor and read back as a CardDiscountDto. Each request carries the current session id
 * and the city id.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;
using BB.Features.Communication.Common.Model;
using Core.Http;

namespace BB.Bingo.RoomModules.CardDiscount.Communication.Api
{
    internal class CardDiscountApi : ICardDiscountApi
    {
        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;
        private readonly RpcAddress _getCardDiscountRpc =
            new RpcAddress(new ServerCommunicator(), "cardDiscount/get", default(RequestPlacement));

        public CardDiscountApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        /// <summary>
        /// The request is created inside a lambda, so the session id is read when the conveyor
        /// invokes it, not when this method is called.
        /// </summary>
        public Task<CardDiscountDto> GetCardDiscountAsync(int cityId) => _requestConveyor.MakeRequestAsync<CardDiscountDto>(
            _getCardDiscountRpc,
            () => new GetCardDiscountRequest {sid = _serverSession.SessionId, cityId = cityId},
            new RequestExecutionParams(false));
    }
    
    internal class GetCardDiscountRequest: AuthenticatedRequestBase
    {
        public int cityId;
    }
}
