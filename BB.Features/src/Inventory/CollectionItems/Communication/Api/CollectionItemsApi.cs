/*
 * Sends the collection rewards request to the server. ProcessGetRewardsResponseAsync hands the
 * shared GerRewardsRpc address, a factory for the request body and the execution parameters to the
 * injected IRequestConveyor, and returns its typed task unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Communication;
using BB.Features.Inventory.CollectionItems.Communication.Dto;
using ApiCommunication.Network;
using Core.Http;

namespace BB.Features.Inventory.CollectionItems.Communication.Api
{
    public class CollectionItemsApi :  ICollectionItemsApi
    {
        /// <summary>
        /// Static, so one address and one ServerCommunicator serve every instance of this API.
        /// </summary>
        private static readonly RpcAddress GerRewardsRpc
            = new RpcAddress(new ServerCommunicator(), "collections/getRewards", RequestPlacement.Default);
        
        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        public CollectionItemsApi(IRequestConveyor requestConveyor,
            ServerSession serverSession)
        {
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
        }

        public Task<CollectionItemsGetRewardsResponseDto> ProcessGetRewardsResponseAsync(int cityId, string place)
        {
            // The body is built by a lambda, so SessionId is read when the conveyor invokes it,
            // not when this method is called. The conveyor always receives CancellationToken.None
            // here.
            return _requestConveyor.MakeRequestAsync<CollectionItemsGetRewardsResponseDto>(GerRewardsRpc,
                () => new CollectionItemsGetRewardsRequestDto
                {
                    cityId = cityId,
                    place = place,
                    sid = _serverSession.SessionId
                },
                new RequestExecutionParams( false ), CancellationToken.None);
        }
    }
}
