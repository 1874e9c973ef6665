/*
 * Client for the album server endpoints. Each method pairs a static RPC address with a local
 * function that builds the request. It passes both, plus default execution parameters, to the
 * request conveyor and returns the conveyor's task without awaiting it. Because the request is
 * built by a callback, the session id is read when the conveyor invokes it, not when the method is
 * called. Every request carries the session id as sid alongside its own fields.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;

using Core.Http;

using System.Threading.Tasks;

namespace BB.Features.Albums.Common.Communication
{
    internal class AlbumApi : IAlbumApi
    {
        /// <summary>
        /// Addresses are static, so all instances share them. Each one is created with its own
        /// ServerCommunicator and puts the request in the body.
        /// </summary>
        private static readonly RpcAddress GetDataRpc = new RpcAddress(new Features.Communication.ServerCommunicator(),
            "album/getData", RequestPlacement.Body);

        private static readonly RpcAddress GetFriendDataRpc = new RpcAddress(new Features.Communication.ServerCommunicator(),
            "album/getFriendData", RequestPlacement.Body);

        private static readonly RpcAddress GetCraftingDataRpc = new RpcAddress(new Features.Communication.ServerCommunicator(),
            "album/getCraftingData", RequestPlacement.Body);

        private static readonly RpcAddress SpinWheelRpc = new RpcAddress(new Features.Communication.ServerCommunicator(),
            "album/spinWheel", RequestPlacement.Body);

        private static readonly RpcAddress ProcessStickerPageRpc = new RpcAddress(new Features.Communication.ServerCommunicator(),
            "album/processStickerPage", RequestPlacement.Body);

        private static readonly RpcAddress RecompleteRpc = new RpcAddress(new Features.Communication.ServerCommunicator(),
            "album/recomplete", RequestPlacement.Body);

        private readonly Features.Communication.ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public AlbumApi(Features.Communication.ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<GetDataResponse> GetDataAsync(int albumId)
        {
            object CreateRequest() =>
                new GetDataRequest
                {
                    sid = _serverSession.SessionId,
                    albumId = albumId
                };
            // Default execution parameters; none of the endpoints here customize them.
            var exec = new RequestExecutionParams();
            return _requestConveyor.MakeRequestAsync<GetDataResponse>(GetDataRpc, CreateRequest, exec);
        }

        /// <summary>
        /// The friend's id is sent as buffaloId, while sid still identifies the calling user's
        /// session.
        /// </summary>
        public Task<GetFriendDataResponse> GetFriendDataAsync(int albumId, string friendBuffaloId)
        {
            object CreateRequest() =>
                new GetFriendDataRequest
                {
                    sid = _serverSession.SessionId,
                    albumId = albumId,
                    buffaloId = friendBuffaloId
                };
            var exec = new RequestExecutionParams();
            return _requestConveyor.MakeRequestAsync<GetFriendDataResponse>(GetFriendDataRpc, CreateRequest, exec);
        }

        public Task<GetCraftingDataResponse> GetCraftingDataAsync(int albumId)
        {
            object CreateRequest() =>
                new GetCraftingDataRequest
                {
                    sid = _serverSession.SessionId,
                    albumId = albumId
                };
            var exec = new RequestExecutionParams();
            return _requestConveyor.MakeRequestAsync<GetCraftingDataResponse>(GetCraftingDataRpc, CreateRequest, exec);
        }

        /// <summary>
        /// Stickers are sent as full AlbumSticker records, amounts included, whereas
        /// ProcessStickerPageAsync sends only ids.
        /// </summary>
        public Task<SpinWheelResponse> SpinWheelAsync(string key, int albumId, AlbumSticker[] stickers)
        {
            object CreateRequest() =>
                new SpinWheelRequest
                {
                    sid = _serverSession.SessionId,
                    key = key,
                    albumId = albumId,
                    stickers = stickers
                };
            var exec = new RequestExecutionParams();
            return _requestConveyor.MakeRequestAsync<SpinWheelResponse>(SpinWheelRpc, CreateRequest, exec);
        }

        /// <summary>
        /// The stickerIds argument is sent in the stickersIds field. The response class declares no
        /// fields, so the returned value carries no data.
        /// </summary>
        public Task<ProcessStickerPageResponse> ProcessStickerPageAsync(int albumId, int[] stickerIds)
        {
            object CreateRequest() =>
                new ProcessStickerPageRequest
                {
                    sid = _serverSession.SessionId,
                    albumId = albumId,
                    stickersIds = stickerIds
                };
            var exec = new RequestExecutionParams();
            return _requestConveyor.MakeRequestAsync<ProcessStickerPageResponse>(ProcessStickerPageRpc, CreateRequest, exec);
        }

        /// <summary>
        /// Only the album id is sent; RecompleteResponse brings back rewards and a fresh
        /// GetDataResponse.
        /// </summary>
        public Task<RecompleteResponse> RecompleteAsync(int albumId)
        {
            object CreateRequest() =>
                new RecompleteRequest
                {
                    sid = _serverSession.SessionId,
                    albumId = albumId
                };
            var exec = new RequestExecutionParams();
            return _requestConveyor.MakeRequestAsync<RecompleteResponse>(RecompleteRpc, CreateRequest, exec);
        }
    }
}
