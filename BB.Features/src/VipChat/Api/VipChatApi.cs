using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.VipChat.Models;

namespace BB.Features.VipChat.Api
{
    /// <summary>
    /// Asks the game server for the token the VIP chat is opened with; the request carries the
    /// session id, read when the request is built.
    /// </summary>
    internal class VipChatApi : IVipChatApi
    {
        private static readonly RpcAddress GetAccessTokenRpc = new RpcAddress(new ServerCommunicator(), "vipChat/getAccessToken");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public VipChatApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<VipChatAccessTokenResponse> GetAccessTokenAsync(CancellationToken cancellationToken)
        {
            return _requestConveyor.MakeRequestAsync<VipChatAccessTokenResponse>(
                GetAccessTokenRpc,
                () => new AuthenticatedRequest { sid = _serverSession.SessionId },
                cancellationToken: cancellationToken);
        }
    }
}
