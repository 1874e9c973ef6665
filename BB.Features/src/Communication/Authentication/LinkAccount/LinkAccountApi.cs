/*
 * Sends an account-link call. LinkAccountAsync hands the request conveyor the fixed "account/link"
 * address together with a factory. The factory builds an AuthenticationRequest from the caller's
 * AuthenticationData plus the client version from server settings, the random seed, the current
 * session id and the user info provider. The returned task completes with a LinkAccountResponse,
 * which has no fields.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.Common;
using BB.Features.Communication.Utils;
using BB.Networking;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;

namespace BB.Features.Communication.Authentication.LinkAccount
{
    public class LinkAccountApi : ILinkAccountApi
    {
        private readonly IServerSettings _serverSettings;
        private readonly IRequestConveyor _conveyor;
        private readonly IRandomBean _randomBean;
        private readonly IAuthUserInfoProvider _userInfoProvider;
        private readonly ServerSession _serverSession;

        public LinkAccountApi(
            IServerSettings serverSettings,
            IRequestConveyor conveyor,
            IRandomBean randomBean,
            IAuthUserInfoProvider userInfoProvider,
            ServerSession serverSession)
        {
            _serverSettings = serverSettings;
            _conveyor = conveyor;
            _randomBean = randomBean;
            _userInfoProvider = userInfoProvider;
            _serverSession = serverSession;
        }

        public Task<LinkAccountResponse> LinkAccountAsync(AuthenticationData authenticationData)
        {
            // The request is passed as a lambda, so its fields, SessionId and Seed included, are
            // read when the conveyor invokes the lambda rather than when this method is called.
            return _conveyor.MakeRequestAsync<LinkAccountResponse>(
                AccountLinkRpc,
                () => CreateLinkAccountRequest(authenticationData),
                new RequestExecutionParams(false)
            );
        }

        private AuthenticationRequest CreateLinkAccountRequest(AuthenticationData authenticationData)
        {
            return new AuthenticationRequest
            {
                clientVersion = _serverSettings.GetClientVersionForServer(),
                isNewClient = 1,
                randomSeed = _randomBean.Seed,
                userId = authenticationData.UserId,
                oAuthType = authenticationData.AuthType.ToString(),
                oAuthToken = authenticationData.AuthToken,
                sid = _serverSession.SessionId,
                method_join = authenticationData.LoginData.GetMethod(),
                refreshToken = authenticationData.RefreshToken,
                userInfo = _userInfoProvider.GetUserInfo()
            };
        }

        /// <summary>
        /// Static, so all instances share one address and one ServerCommunicator, both created when
        /// the type is initialized.
        /// </summary>
        private static readonly RpcAddress AccountLinkRpc = new RpcAddress(new ServerCommunicator(), "account/link");
    }
}
