/*
 * Wraps the two CCPA server calls, which read and write the privacy-policy accepted value, as
 * requests sent through the request conveyor to fixed RPC addresses. Each request object is built
 * by a lambda that reads the session id when the conveyor invokes it, not when CcpaApi is
 * constructed.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.VideoAds.Ccpa.Communication.Dto;

namespace BB.Features.VideoAds.Ccpa.Communication
{
    internal class CcpaApi : ICcpaApi
    {
        /// <summary>
        /// Both addresses are static, so every CcpaApi instance shares them and their
        /// communicators.
        /// </summary>
        private static readonly RpcAddress GetCcpaPrivacyPolicyInfoRpc = new RpcAddress(
            new ServerCommunicator(),
            "ccpa/getPrivacyPolicyInfo");

        private static readonly RpcAddress SetCcpaPrivacyPolicyInfoRpc = new RpcAddress(
            new ServerCommunicator(),
            "ccpa/setPrivacyPolicyInfo");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public CcpaApi(
            ServerSession serverSession,
            IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<GetCcpaPrivacyPolicyInfoResponse> GetCcpaPrivacyPolicyInfoAsync()
        {
            return _conveyor.MakeRequestAsync<GetCcpaPrivacyPolicyInfoResponse>(
                GetCcpaPrivacyPolicyInfoRpc,
                () => new AuthenticatedRequest
                {
                    sid = _serverSession.SessionId
                });
        }

        /// <summary>
        /// The reply is typed as object, and the communication service only checks whether the call
        /// completed. CancellationToken.None is passed explicitly, so this request takes no caller
        /// token.
        /// </summary>
        public Task<object> SetCcpaPrivacyPolicyInfoAsync(bool accepted)
        {
            return _conveyor.MakeRequestAsync<object>(
                SetCcpaPrivacyPolicyInfoRpc,
                () => new SetCcpaPrivacyPolicyInfoRequest
                {
                    sid = _serverSession.SessionId,
                    accepted = accepted
                },
                cancellationToken: CancellationToken.None);
        }
    }
}
