/*
 * Sends the name of the last shown wait rack tip to the server through the request conveyor, as a
 * request carrying the current session id sent to the "waitRackTips/saveLastTipName" RPC address
 * with a custom event response.
 */
namespace BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Api
{
    using BB.Features.Analytics.GameInstrumentation.Communication;
    using BB.Features.Communication;
    using System.Threading.Tasks;
    using global::ApiCommunication.API.Infra.Conveyor;
    using global::ApiCommunication.Network;

    internal class WaitRackTipsApi : IWaitRackTipsApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public WaitRackTipsApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<SendCustomEventResponse> SendTipNameAsync(string name)
        {
            // The request object is built by a lambda, so the session id is read whenever the
            // conveyor calls it, not when this method runs.
            return _conveyor.MakeRequestAsync<SendCustomEventResponse>(LastTipNameRpc,
                () => new WaitRackTipRequest {sid = _serverSession.SessionId, tipName = name});
        }

        /// <summary>
        /// Static, so one address and its ServerCommunicator are shared by every instance.
        /// </summary>
        private static readonly RpcAddress LastTipNameRpc =
            new RpcAddress(new ServerCommunicator(), "waitRackTips/saveLastTipName");
    }
}
