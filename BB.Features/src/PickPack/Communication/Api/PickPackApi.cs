/*
 * Client for the pick-pack server calls: get data, buy pack, buy points, close, and impression
 * recording. Each method creates RequestExecutionParams with false and a func that builds the
 * request DTO with the current session id. It hands both to the request conveyor with one of the
 * static RPC addresses. Because the DTO is built inside the func, SessionId is read when the
 * conveyor invokes it, not when the method is called.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.PickPack.Communication.Dtos;
using BB.Features.PickPack.Communication.Dtos.BuyPack;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.PickPack.Communication.Dtos.Impressions;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.PickPack.Communication.Api
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PickPackApi : IPickPackApi
    {
        #region Private Fields

        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        #endregion

        #region Constructors

        public PickPackApi(IRequestConveyor requestConveyor, ServerSession serverSession)
        {
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
        }

        #endregion

        #region IPickPackApi Members

        public Task<GetDataResponse> GetDataAsync(int id)
        {
            var execParams = new RequestExecutionParams(false);
            var func = new Func<PickPackRequestBaseDto>(() => new PickPackRequestBaseDto
                {sid = _serverSession.SessionId, pickPackId = id});

            return _requestConveyor.MakeRequestAsync<GetDataResponse>(GetDataRpc, func, execParams);
        }

        public Task<BuyPackResponse> BuyPackAsync(int id, int packId)
        {
            var execParams = new RequestExecutionParams(false);
            // Both the pick-pack id and the chosen pack id go into one BuyPackRequestDto.
            var func = new Func<BuyPackRequestDto>(() => new BuyPackRequestDto {sid = _serverSession.SessionId, pickPackId = id, packId = packId});

            return _requestConveyor.MakeRequestAsync<BuyPackResponse>(BuyPackRpc, func, execParams);
        }

        public Task<SaveUpResponseDto> BuyPointsAsync(int id)
        {
            var execParams = new RequestExecutionParams(false);
            // Reuses BuyPackRequestDto but leaves packId unset, so the request carries that
            // field's default value.
            var func = new Func<BuyPackRequestDto>(() => new BuyPackRequestDto {sid = _serverSession.SessionId, pickPackId = id});

            return _requestConveyor.MakeRequestAsync<SaveUpResponseDto>(BuyPointsRpc, func, execParams);
        }

        public Task<SaveUpResponseDto> CloseAsync(int id)
        {
            var execParams = new RequestExecutionParams(false);
            var func = new Func<PickPackRequestBaseDto>(() => new PickPackRequestBaseDto
                {sid = _serverSession.SessionId, pickPackId = id});

            return _requestConveyor.MakeRequestAsync<SaveUpResponseDto>(CloseRpc, func, execParams);
        }

        public Task SendImpressionAsync(int id, string type)
        {
            var execParams = new RequestExecutionParams(false);
            var func =
                new Func<PickPackImpressionRequestDto>(() => new PickPackImpressionRequestDto
                {
                    sid = _serverSession.SessionId,
                    type = type,
                    pickPackId = id
                });

            // The response is typed as object and the caller gets a plain Task, so nothing from
            // the reply is passed on.
            return _requestConveyor.MakeRequestAsync<object>(ImpressionRpc, func, execParams);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Static, so each address and its own ServerCommunicator are created once per class rather
        /// than per request. The impression address sits outside the pickPack path.
        /// </summary>
        private static readonly RpcAddress GetDataRpc = new RpcAddress(new ServerCommunicator(), @"pickPack/getData");
        private static readonly RpcAddress BuyPackRpc = new RpcAddress(new ServerCommunicator(), @"pickPack/buyPack");
        private static readonly RpcAddress BuyPointsRpc = new RpcAddress(new ServerCommunicator(), @"pickPack/buyPoints");
        private static readonly RpcAddress CloseRpc = new RpcAddress(new ServerCommunicator(), @"pickPack/close");
        private static readonly RpcAddress ImpressionRpc = new RpcAddress(new ServerCommunicator(), @"impression/record");

        #endregion
    }
}
