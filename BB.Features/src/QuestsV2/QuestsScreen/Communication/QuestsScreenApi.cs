/*
 * Sends the two quests screen requests, panel view config and daily tab data, through the request
 * conveyor as authenticated calls. Each request body is built by a factory delegate that reads the
 * session id when invoked. Both requests use default execution parameters and the caller's
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.QuestsV2.QuestsScreen.Communication.Contract;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;

namespace BB.Features.QuestsV2.QuestsScreen.Communication
{
    internal class QuestsScreenApi : IQuestsScreenApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        /// <summary>
        /// The RPC addresses are static, so each endpoint's address and communicator are shared by
        /// all instances.
        /// </summary>
        private static readonly RpcAddress GetScreenViewConfigRpc = new RpcAddress(
            new ServerCommunicator(), "quests/panel");

        private static readonly RpcAddress GetDailyTabDataRpc = new RpcAddress(
            new ServerCommunicator(), "quests/daily");

        public QuestsScreenApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<ScreenViewConfigResponseDto> GetScreenViewConfigAsync(CancellationToken token)
        {
            // The request is passed as a lambda rather than an object, so the session id is read
            // whenever the conveyor invokes it, not when this method is called.
            return _conveyor.MakeRequestAsync<ScreenViewConfigResponseDto>(
                GetScreenViewConfigRpc,
                () => new AuthenticatedRequest { sid = _serverSession.SessionId },
                new RequestExecutionParams(),
                token);
        }

        public Task<DailyTabDataResponseDto> GetDailyTabDataAsync(CancellationToken token)
        {
            return _conveyor.MakeRequestAsync<DailyTabDataResponseDto>(
                GetDailyTabDataRpc,
                () => new AuthenticatedRequest { sid = _serverSession.SessionId },
                new RequestExecutionParams(),
                token);
        }
    }
}
