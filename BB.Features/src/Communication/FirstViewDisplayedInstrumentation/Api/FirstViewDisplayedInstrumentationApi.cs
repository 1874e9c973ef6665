/*
 * Reports the first displayed view to the server each time InstrumentateAsync runs. The method
 * awaits a device info model and returns early if the token was cancelled meanwhile. Otherwise it
 * builds a request holding the device info, the AppsFlyer id and the URL the app was opened with.
 * Each registered composer then updates that request in turn. Finally the request is posted
 * through the conveyor to a fixed RPC address, and the response is typed as object and not used.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Analytics.AppsFlyer;
using BB.Features.Analytics.DeepLink;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.FirstViewDisplayedInstrumentation.Model;

namespace BB.Features.Communication.FirstViewDisplayedInstrumentation.Api
{
  sealed class FirstViewDisplayedInstrumentationApi : IFirstViewDisplayedInstrumentationApi
  {
    private static readonly RpcAddress InstrumentClientInitRpc = new RpcAddress(new ServerCommunicator(), "initialization/instrumentFirstView");

    private readonly IRequestConveyor _conveyor;
    private readonly IAppsFlyer _appsFlyer;
    private readonly IDeepLinksTrackingService _deepLinksTrackingService;
    private readonly IDeviceInfoModelProvider _deviceInfoModelProvider;
    private readonly IEnumerable<IDeviceInfoRequestComposer> _deviceInfoRequestComposers;

    public FirstViewDisplayedInstrumentationApi(
      IRequestConveyor conveyor,
      IAppsFlyer appsFlyer,
      IDeepLinksTrackingService deepLinksTrackingService,
      IDeviceInfoModelProvider deviceInfoModelProvider,
      IEnumerable<IDeviceInfoRequestComposer> deviceInfoRequestComposers)
    {
      _conveyor = conveyor;
      _appsFlyer = appsFlyer;
      _deepLinksTrackingService = deepLinksTrackingService;
      _deviceInfoModelProvider = deviceInfoModelProvider;
      _deviceInfoRequestComposers = deviceInfoRequestComposers;
    }

    public async Task InstrumentateAsync(CancellationToken cancellationToken)
    {
      var deviceInfo = await _deviceInfoModelProvider.CreateDeviceInfoModelAsync();

      // Cancellation is checked only here, after the device info await. Later on the token is only
      // handed to the composers and is not checked again before the request is sent.
      if (cancellationToken.IsCancellationRequested)
      {
        return;
      }

      var instrumentationRequest = new FirstViewDisplayedInstrumentationRequest
      {
        deviceInfo = deviceInfo,
        appsflyerId = _appsFlyer.AppsFlyerId,
        link = _deepLinksTrackingService.OpenUrl
      };

      // Composers run one at a time in enumeration order, each awaited before the next, so a later
      // composer sees any changes an earlier one made to the shared request object. If there are
      // no composers, the request goes out as built.
      foreach (var composer in _deviceInfoRequestComposers)
      {
        await composer.UpdateAsync(instrumentationRequest, cancellationToken);
      }

      // The factory returns the request instance built above, so every invocation yields that same
      // object.
      await _conveyor.MakeRequestAsync<object>(InstrumentClientInitRpc, () => instrumentationRequest);
    }
  }
}
