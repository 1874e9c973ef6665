/*
 * Maps each coloring operation to one RPC through the request conveyor. Each method passes a
 * static RpcAddress and a delegate that builds the request DTO. The delegate reads the session id
 * when the conveyor invokes it, not when the method is called. The sync, submit and close-drawing
 * calls send the same drawing payload and differ only in endpoint and response type. The other
 * calls send only the session id, the coloring id and, where needed, a drawing or user id.
 */
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.Coloring.Common.Communication.Dto.Root;
using System.Threading.Tasks;

namespace BB.Features.Coloring.Common.Communication.Api
{
    internal class ColoringApi : IColoringApi
    {
        /// <summary>
        /// These addresses are static, so every ColoringApi instance shares them; each is built
        /// with its own ServerCommunicator during type initialisation.
        /// </summary>
        private static readonly RpcAddress GetStudioDataRpc = new RpcAddress(new ServerCommunicator(), "coloring/getStudioData");

        private static readonly RpcAddress GetDrawingDataRpc = new RpcAddress(new ServerCommunicator(), "coloring/getDrawingData");

        private static readonly RpcAddress SyncDrawingRpc = new RpcAddress(new ServerCommunicator(), "coloring/syncDrawing");

        private static readonly RpcAddress SubmitDrawingRpc = new RpcAddress(new ServerCommunicator(), "coloring/submitDrawing");

        private static readonly RpcAddress CloseDrawingRpc = new RpcAddress(new ServerCommunicator(), "coloring/closeDrawing");

        private static readonly RpcAddress GetPlayersRpc = new RpcAddress(new ServerCommunicator(), "coloring/getPlayers");

        private static readonly RpcAddress GetPlayerGalleryRpc = new RpcAddress(new ServerCommunicator(), "coloring/getPlayerGallery");

        private static readonly RpcAddress CloseStudioRpc = new RpcAddress(new ServerCommunicator(), "coloring/closeStudio");

        private readonly ServerSession _serverSession;

        private readonly IRequestConveyor _requestConveyor;

        public ColoringApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<ColoringGetStudioDataResponseDto> GetStudioDataAsync(int coloringId)
        {
            // The builder delegate captures coloringId and the session. Whatever sid the session
            // holds when the conveyor runs the builder is the one sent.
            return _requestConveyor.MakeRequestAsync<ColoringGetStudioDataResponseDto>(GetStudioDataRpc, delegate
            {
                ColoringGetStudioDataRequestDto request = new ColoringGetStudioDataRequestDto();
                request.sid = _serverSession.SessionId;
                request.coloringId = coloringId;
                return request;
            });
        }

        public Task<ColoringGetDrawingDataResponseDto> GetDrawingDataAsync(int coloringId, int drawingId, string userId)
        {
            return _requestConveyor.MakeRequestAsync<ColoringGetDrawingDataResponseDto>(GetDrawingDataRpc, delegate
            {
                ColoringGetDrawingDataRequestDto request = new ColoringGetDrawingDataRequestDto();
                request.sid = _serverSession.SessionId;
                request.coloringId = coloringId;
                request.drawingId = drawingId;
                // The userId argument is sent as galleryUserId on this request.
                request.galleryUserId = userId;
                return request;
            });
        }

        public Task<ColoringSyncDrawingResponseDto> SyncDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaDto[] areas, int[] autoPaintedAreaIds)
        {
            return _requestConveyor.MakeRequestAsync<ColoringSyncDrawingResponseDto>(SyncDrawingRpc, delegate
            {
                ColoringSyncDrawingRequestDto request = new ColoringSyncDrawingRequestDto();
                request.sid = _serverSession.SessionId;
                request.coloringId = coloringId;
                request.drawingId = drawingId;
                // The areas and autoPaintedAreaIds arrays are stored by reference, not copied.
                // Changes the caller makes to them before the builder runs change what is sent.
                request.drawingData = new ColoringDrawingRequestDto
                {
                    areas = areas,
                    autoPaintedAreaIds = autoPaintedAreaIds
                };
                return request;
            });
        }

        public Task<ColoringSubmitDrawingResponseDto> SubmitDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaDto[] areas, int[] autoPaintedAreaIds)
        {
            // Same payload shape as SyncDrawingAsync, sent to the submit endpoint and read back as
            // a submit response.
            return _requestConveyor.MakeRequestAsync<ColoringSubmitDrawingResponseDto>(SubmitDrawingRpc, delegate
            {
                ColoringSubmitDrawingRequestDto request = new ColoringSubmitDrawingRequestDto();
                request.sid = _serverSession.SessionId;
                request.coloringId = coloringId;
                request.drawingId = drawingId;
                request.drawingData = new ColoringDrawingRequestDto
                {
                    areas = areas,
                    autoPaintedAreaIds = autoPaintedAreaIds
                };
                return request;
            });
        }

        public Task<ColoringCloseDrawingResponseDto> ProcessCloseDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaDto[] areas, int[] autoPaintedAreaIds)
        {
            // Same payload shape again, sent to the close-drawing endpoint.
            return _requestConveyor.MakeRequestAsync<ColoringCloseDrawingResponseDto>(CloseDrawingRpc, delegate
            {
                ColoringCloseDrawingRequestDto request = new ColoringCloseDrawingRequestDto();
                request.sid = _serverSession.SessionId;
                request.coloringId = coloringId;
                request.drawingId = drawingId;
                request.drawingData = new ColoringDrawingRequestDto
                {
                    areas = areas,
                    autoPaintedAreaIds = autoPaintedAreaIds
                };
                return request;
            });
        }

        public Task<ColoringGetPlayerGalleryResponseDto> GetPlayerGalleryAsync(int coloringId, string userId)
        {
            return _requestConveyor.MakeRequestAsync<ColoringGetPlayerGalleryResponseDto>(GetPlayerGalleryRpc, delegate
            {
                ColoringGetPlayerGalleryRequestDto request = new ColoringGetPlayerGalleryRequestDto();
                request.sid = _serverSession.SessionId;
                request.coloringId = coloringId;
                // Here the user id goes in the userId field, unlike the galleryUserId used by
                // GetDrawingDataAsync.
                request.userId = userId;
                return request;
            });
        }

        public Task<ColoringGetPlayersResponseDto> GetPlayersAsync(int coloringId)
        {
            return _requestConveyor.MakeRequestAsync<ColoringGetPlayersResponseDto>(GetPlayersRpc, delegate
            {
                ColoringGetPlayersRequestDto request = new ColoringGetPlayersRequestDto();
                request.sid = _serverSession.SessionId;
                request.coloringId = coloringId;
                return request;
            });
        }

        public Task<ColoringCloseStudioResponseDto> CloseStudioAsync(int coloringId)
        {
            return _requestConveyor.MakeRequestAsync<ColoringCloseStudioResponseDto>(CloseStudioRpc, delegate
            {
                // The close-studio request reuses the studio-data request DTO and carries only sid
                // and coloringId.
                ColoringGetStudioDataRequestDto request = new ColoringGetStudioDataRequestDto();
                request.sid = _serverSession.SessionId;
                request.coloringId = coloringId;
                return request;
            });
        }
    }
}
