/*
 * Sends a market offer purchase to the server and returns the typed response. One static RPC
 * address, shared by every instance, names the purchaseOffer endpoint. Each call hands the request
 * conveyor a factory that builds the request body from the current session id, the market id and
 * the offer number.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using Core.Http;
using BB.Features.Communication;
using BB.Features.SaveUpGame.Market.Communication.Dto;
using Ioc.Attributes;

namespace BB.Features.SaveUpGame.Market.Communication
{
    [Controlled]
    internal class SaveUpMarketApi : ISaveUpMarketApi
    {
        private static readonly RpcAddress PurchaseRpc = new RpcAddress(new ServerCommunicator(), "market/purchaseOffer", RequestPlacement.MergerJson);

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public SaveUpMarketApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = conveyor;
        }

        public Task<SaveUpMarketPurchaseResponseDto> PurchaseAsync(int marketId, int offerNumber)
        {
            // The session id is read whenever the conveyor invokes this factory, not when
            // PurchaseAsync is entered.
            object CreateRequestData() => new SaveUpMarketPurchaseRequestDto { sid = _serverSession.SessionId, marketId = marketId, offerNumber = offerNumber };

            return _requestConveyor.MakeRequestAsync<SaveUpMarketPurchaseResponseDto>(PurchaseRpc, CreateRequestData, new RequestExecutionParams());
        }
    }
}
