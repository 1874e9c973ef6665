/*
 * Fetches static data from the server with a GET request whose fields travel in the query string.
 * GetAsync reads the device type, store platform and client version once, then hands the conveyor
 * a factory that builds the request, so the request object is only created when the conveyor runs
 * it. The shared RpcAddress sets a 60 second timeout and IgnoreErrorCodes, and the call itself
 * passes show502Error: false.
 */
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Device;
using BB.Features.Communication.StaticData.Model;
using BB.Features.Communication.Utils;
using BB.Features.Ruid;
using BB.Networking;
using Core.Http;
using Telrania.Http.Request;
using Monosyne.Serialization.Serializers.Json;
using System;
using System.Threading.Tasks;

namespace BB.Features.Communication.StaticData
{
    public class StaticDataApi : IStaticDataApi
    {
        /// <summary>
        /// Static and shared by every StaticDataApi instance; its RpcMethod also keys the ruid
        /// lookup below.
        /// </summary>
        private static readonly RpcAddress StaticDataRpc = new RpcAddress(
                new PlainServerCommunicator(), "staticData",
                RequestPlacement.Query,
                HttpMethod.GET)
            { IgnoreErrorCodes = true }
            .WithTimeout(TimeSpan.FromSeconds(60));

        private readonly IRequestConveyor _conveyor;

        private readonly IDeviceInfo _deviceInfo;

        private readonly IServerSettings _serverSettings;

        private readonly IRuidProvider _ruidProvider;

        public StaticDataApi(IRequestConveyor conveyor, IDeviceInfo deviceInfo, IServerSettings serverSettings,
            IRuidProvider ruidProvider)
        {
            _conveyor = conveyor;
            _deviceInfo = deviceInfo;
            _serverSettings = serverSettings;
            _ruidProvider = ruidProvider;
        }

        public Task<ApiResponse<StaticDataResponse>> GetAsync(string version)
        {
            var deviceType = _deviceInfo.ClientDeviceType;
            var storePlatform = _deviceInfo.ServerPlatformName;
            var clientVersion = _serverSettings.GetClientVersionForServer();

            // Device values are captured from the locals above, so each invocation reuses them,
            // while the ruid provider is asked again on each invocation.
            Func<StaticDataRequest> request = () =>
                new StaticDataRequest
                {
                    version = string.IsNullOrEmpty(version) ? null : version,
                    clientDeviceType = deviceType,
                    clientVersion = clientVersion,
                    isNewClient = 1,
                    platform = storePlatform,
                    type = 1,
                    ruid = _ruidProvider.Get(StaticDataRpc.RpcMethod),
                };

            return _conveyor.MakeRawRequestAsync<StaticDataResponse>(StaticDataRpc, request, new RequestExecutionParams(show502Error: false));
        }
    }
}
