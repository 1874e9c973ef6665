/*
 * Decorator around a Zuul request conveyor that passes each non-null response to the response data
 * collector before returning it, tagged with the RPC method name.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Communication.Common.RequestConveyors;

namespace BB.Features.Zuul;

internal class DataCollectorZuulConveyorDecorator : IZuulRequestConveyor
{
    private readonly IZuulRequestConveyor _conveyor;
    private readonly IResponseDataCollector _responseDataCollector;

    public DataCollectorZuulConveyorDecorator(
        IZuulRequestConveyor conveyor,
        IResponseDataCollector responseDataCollector)
    {
        _conveyor = conveyor;
        _responseDataCollector = responseDataCollector;
    }

    public async Task<T> MakeRequestAsync<T>(ZuulRpcAddress zuulRpcAddress, Func<object> requestDtoFactory)
        where T : class
    {
        var response = await _conveyor.MakeRequestAsync<T>(zuulRpcAddress, requestDtoFactory);
        // The collection is awaited before the response is returned, so the caller resumes only
        // after it ends, and a collector exception reaches the caller instead of the response.
        await TryCollectDataAsync(response, zuulRpcAddress);
        return response;
    }

    private Task TryCollectDataAsync<T>(T response, ZuulRpcAddress zuulRpcAddress)
        where T : class
    {
        // A null response, as allowed by ExpectNullData, skips collection and completes at once.
        if (response != null)
        {
            return _responseDataCollector.CollectAsync(
                response,
                ResponseDataCollectorSettings.All,
                zuulRpcAddress.RpcMethod);
        }

        return Core.Utils.TaskUtils.CompletedTask;
    }
}
