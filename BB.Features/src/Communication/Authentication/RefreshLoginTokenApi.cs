/*
 * Requests a fresh login token from "jwtLoginToken/create". It sends freshly built device info
 * together with the current server session id. The RPC address sets no explicit timeout, unlike
 * auth/index.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Authentication
{
    public class RefreshLoginTokenApi : IRefreshLoginTokenApi
    {
        private static readonly RpcAddress LoginTokenRpc = new RpcAddress
            (new ServerCommunicator(), "jwtLoginToken/create");

        private readonly IRequestConveyor _conveyor;
        private readonly IDeviceInfoModelProvider _deviceInfoModelProvider;
        private readonly ServerSession _serverSession;

        public RefreshLoginTokenApi(
            IRequestConveyor conveyor,
            IDeviceInfoModelProvider deviceInfoModelProvider,
            ServerSession serverSession)
        {
            _conveyor = conveyor;
            _deviceInfoModelProvider = deviceInfoModelProvider;
            _serverSession = serverSession;
        }

        public async Task<LoginTokenDto> RefreshLoginTokenAsync()
        {
            // Device info is awaited before the request exists, so the request carries values from
            // this moment.
            var deviceInfoModel = await _deviceInfoModelProvider.CreateDeviceInfoModelAsync();
            var request = new DeviceInfoRequestBase
            {
                deviceInfo = deviceInfoModel,
                sid = _serverSession.SessionId
            };

            return await _conveyor.MakeRequestAsync<LoginTokenDto>(
                LoginTokenRpc,
                () => request);
        }
    }
}
