/*
 * Saves the two history rack visibility flags on the server through the request conveyor at the
 * "historyRack/saveOptions" address. The body is built in a lambda, so the session id is read when
 * the conveyor invokes it.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Analytics.GameInstrumentation.Communication;
using BB.Features.Communication;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HistoryRack.Common.Communication.Api
{
    internal class HistoryRackApi : IHistoryRackApi
    {
        /// <summary>
        /// Static, so every instance shares this one address and communicator.
        /// </summary>
        private static readonly RpcAddress HistoryRackStateRpc = new RpcAddress(new ServerCommunicator(), "historyRack/saveOptions");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public HistoryRackApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<SendCustomEventResponse> SendHistoryRackStateAsync(bool isBallsRackShowed, bool isCollectionRackShowed)
        {
            // The default token means callers cannot cancel this request once it is queued.
            return _conveyor.MakeRequestAsync<SendCustomEventResponse>(
                HistoryRackStateRpc,
                () => new HistoryRackStateRequest { sid = _serverSession.SessionId, isBallsRackShowed = isBallsRackShowed, isCollectionRackShowed = isCollectionRackShowed },
                new RequestExecutionParams(false),
                default(CancellationToken));
        }
    }
}
