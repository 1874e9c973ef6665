/*
 * Sends one device-instrumentation request to the server during client initialisation. It first
 * builds a device-info model and records the AppsFlyer id. It then hands that same request object
 * to every registered composer in turn, so each one can fill in more fields. Only after all of
 * them finish does it pass the request to the conveyor.
 */
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Analytics.AppsFlyer;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.ClientInitiateInstrumentation.Model;
using BB.Features.Communication.Common.Model;
using Core;
using Core.Http;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;

namespace BB.Features.Communication.ClientInitiateInstrumentation
{
    public class ClientInitiateInstrumentationApi : IClientInitiateInstrumentationApi
    {
        /// <summary>
        /// Thirty-second timeout on this address only; the city calls set none.
        /// </summary>
        private static readonly RpcAddress InstrumentClientInitRpc = new RpcAddress(new ServerCommunicator(), "initialization/instrumentInit", RequestPlacement.Body).WithTimeout(TimeSpan.FromSeconds(30));

        private readonly IEnumerable<IDeviceInfoRequestComposer> _authRequestComposers;

        private readonly IRequestConveyor _conveyor;

        private readonly IAppsFlyer _appsFlyer;
        private readonly IDeviceInfoModelProvider _deviceInfoModelProvider;

        public ClientInitiateInstrumentationApi(IEnumerable<IDeviceInfoRequestComposer> authRequestComposers,
            IRequestConveyor conveyor, IAppsFlyer appsFlyer, IDeviceInfoModelProvider deviceInfoModelProvider)
        {
            _authRequestComposers = authRequestComposers;
            _conveyor = conveyor;
            _appsFlyer = appsFlyer;
            _deviceInfoModelProvider = deviceInfoModelProvider;
        }

        public async Task<ClientInitiateInstrumentationResponse> InstrumentateAsync(CancellationToken token)
        {
            // The device info is built before any composer runs, so composers see it already set
            // on the request.
            var deviceInfo = await _deviceInfoModelProvider.CreateDeviceInfoModelAsync();
            var instrumentationRequest = new ClientInitiateInstrumentationRequest
            {
                deviceInfo = deviceInfo,
                appsflyerId = _appsFlyer.AppsFlyerId,
            };

            // Composers run one after another in enumeration order, each awaited, all changing the
            // same request instance; a later composer can overwrite a field set by an earlier one.
            foreach (var authRequestBaseUpdater in _authRequestComposers)
                await authRequestBaseUpdater.UpdateAsync(instrumentationRequest, token);

            // The factory returns the already-built instance, so each invocation yields the same
            // composed object rather than a new one.
            return await _conveyor.MakeRequestAsync<ClientInitiateInstrumentationResponse>(
                InstrumentClientInitRpc, () => instrumentationRequest, new RequestExecutionParams(false));
        }
    }
}
