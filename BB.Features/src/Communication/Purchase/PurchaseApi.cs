/*
 * Client for the four purchase RPCs: coins, dauber, cards and bundle. Each method sends its
 * request through the injected conveyor and returns the typed response task. The RPC addresses are
 * static, so every PurchaseApi instance shares them. The body is passed as a factory lambda, so
 * the session id is read from ServerSession when the conveyor calls the factory, not when the
 * method is called.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Purchase.Model;
using Core.Http;

namespace BB.Features.Communication.Purchase
{
    public class PurchaseApi : IPurchaseApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        /// <summary>
        /// These addresses are built once per process, each around its own ServerCommunicator. The
        /// string is the RPC path.
        /// </summary>
        private static readonly RpcAddress PurchaseCoinsRpc = new RpcAddress(new ServerCommunicator(), "purchase/coins");
        private static readonly RpcAddress PurchaseDauberRpc = new RpcAddress(new ServerCommunicator(), "purchase/dauber");
        private static readonly RpcAddress PurchaseCardsRpc = new RpcAddress(new ServerCommunicator(), "purchase/cards");
        private static readonly RpcAddress PurchaseBundleRpc = new RpcAddress(new ServerCommunicator(), "purchase/bundle");

        public PurchaseApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<PurchaseResponse> PurchaseCoinsAsync(long coins)
        {
            // The conveyor deserializes into PurchaseResponse. The rewards it returns get their
            // GroupId only once a caller enumerates them.
            return _conveyor.MakeRequestAsync<PurchaseResponse>(
                PurchaseCoinsRpc,
                () => new PurchaseCoinsRequest
                {
                    sid = _serverSession.SessionId,
                    amount = coins,
                });
        }

        public Task<PurchaseResponse> PurchaseDauberAsync(int dauberId)
        {
            return _conveyor.MakeRequestAsync<PurchaseResponse>(
                PurchaseDauberRpc,
                () => new PurchaseDauberRequest
                {
                    sid = _serverSession.SessionId,
                    dauber_id = dauberId
                });
        }

        /// <summary>
        /// Awaiting here rather than returning the task directly gives the same result, but the
        /// method goes through an async state machine.
        /// </summary>
        public async Task<PurchaseCardsResponse> PurchaseCardsAsync(int cardsCount, int cardCost, int shadowCardId,
            int inventoryRoundId,
            int[] eventIds, int roomId, int cityId, string gameId)
        {
            return await _conveyor.MakeRequestAsync<PurchaseCardsResponse>(
                PurchaseCardsRpc,
                () => new PurchaseCardsRequest
                {
                    card_amount = cardsCount,
                    city_id = cityId,
                    card_cost = cardCost,
                    room_id = roomId,
                    
                    shadow_card_id = shadowCardId,
                    inventory_round_id = inventoryRoundId,
                    event_ids = eventIds,
                    gameId = gameId,
                    
                    sid = _serverSession.SessionId
                });
        }

        /// <summary>
        /// Only the parameters assigned below reach the request. Fields left unset keep their
        /// default values, such as 0 for ints.
        /// </summary>
        public async Task<PurchaseBundleResponse> PurchaseBundleAsync(int bundleId, int cardCost, int shadowCardId, int inventoryRoundId,
            int[] eventIds, int roomId, 
            string gameId, object cardDiscountContext)
        {
            return await _conveyor.MakeRequestAsync<PurchaseBundleResponse>(
                PurchaseBundleRpc,
                () => new PurchaseBundleRequest
                {
                    bundle_id = bundleId,
                    card_cost = cardCost,
                    room_id = roomId,
                    event_ids = eventIds,
                    gameId = gameId,
                    sid = _serverSession.SessionId,
                    card_discount = cardDiscountContext,
                });
        }
    }
}
