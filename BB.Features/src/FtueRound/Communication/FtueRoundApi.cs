/*
 * Sends the three Ftue round server calls (start round, end round and the fast-forward switch)
 * through an injected request conveyor. Each method gives the conveyor a fixed RPC address, a
 * delegate that builds the request DTO stamped with the session id from the shared ServerSession,
 * and the same RequestExecutionParams(false). The three methods are independent of each other, and
 * no order between start and end is enforced here.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;

namespace BB.Features.FtueRound.Communication
{
    internal class FtueRoundApi : IFtueRoundApi
    {
        /// <summary>
        /// These addresses are static, so every FtueRoundApi instance shares them. Each one is
        /// created once with its own ServerCommunicator and a route path.
        /// </summary>
        private static readonly RpcAddress StartRoundRpc = new RpcAddress(new ServerCommunicator(), "ftue/startRound");
        private static readonly RpcAddress EndRoundRpc = new RpcAddress(new ServerCommunicator(), "ftue/endRound");
        private static readonly RpcAddress SwitchFastForwardRpc = new RpcAddress(new ServerCommunicator(), "ftue/switchFastForward");
        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        public FtueRoundApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<FtueTutorialStartRoundResponse> RequestStartRoundAsync(int roundId, FtueStartRoundInstrumentationDto instrumentation)
        {
            // The request is built inside a delegate, so _serverSession.SessionId is read whenever
            // the conveyor invokes it, not when this method is called.
            return _requestConveyor.MakeRequestAsync<FtueTutorialStartRoundResponse>(StartRoundRpc, () =>
                new FtueTutorialStartRoundRequest
                {
                    sid = _serverSession.SessionId,
                    roundId = roundId,
                    instrumentation = instrumentation
                }, new RequestExecutionParams(false));
        }
        
        /// <summary>
        /// The rewards array and instrumentation object are placed into the request by reference.
        /// The array is not copied here, so later changes to it by the caller are visible to the
        /// request.
        /// </summary>
        public Task<FtueTutorialEndRoundResponse> RequestEndRoundAsync(int roundId, bool isLastRound, FtueRewardDto[] rewards, FtueEndRoundInstrumentationDto instrumentation)
        {
            return _requestConveyor.MakeRequestAsync<FtueTutorialEndRoundResponse>(EndRoundRpc, () =>
                new FtueTutorialEndRoundRequest
                {
                    sid = _serverSession.SessionId,
                    roundId = roundId,
                    isLastRound = isLastRound,
                    rewards = rewards,
                    instrumentation = instrumentation
                }, new RequestExecutionParams(false));
        }

        public Task SendSwitchFastForwardStateRequestAsync(bool isFastForwardTurnedOn)
        {
            // The response is requested as object and returned only as a plain Task, so callers
            // can await completion but cannot see any reply data.
            return _requestConveyor.MakeRequestAsync<object>(SwitchFastForwardRpc, () =>
                new FtueTutorialSwitchFastForwardStateRequest
                {
                    sid = _serverSession.SessionId,
                    isFastForwardTurnedOn = isFastForwardTurnedOn
                }, new RequestExecutionParams(false));
        }
    }
}
