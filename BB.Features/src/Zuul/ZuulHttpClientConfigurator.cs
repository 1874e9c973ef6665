/*
 * HTTP client setup for Zuul calls that applies a per-endpoint timeout on top of the default
 * configuration. The lookup key is the RPC method with any query string removed.
 */
using System.Net.Http;
using ApiCommunication.API.Infra;
using ApiCommunication.Network;
using BB.Features.Communication;

namespace BB.Features.Zuul;

public class ZuulHttpClientConfigurator : DefaultHttpClientConfigurator
{
    private readonly ICustomTimeoutsProvider _customTimeoutsProvider;

    public ZuulHttpClientConfigurator(ICustomTimeoutsProvider customTimeoutsProvider)
    {
        _customTimeoutsProvider = customTimeoutsProvider;
    }

    public override void Configure(HttpClient client, RpcAddress rpcAddress)
    {
        base.Configure(client, rpcAddress);

        var endpointPath = ExtractPath(rpcAddress.RpcMethod);

        // Without a matching entry, the timeout set by the base configurator stays.
        if (_customTimeoutsProvider.TryGetValue(endpointPath, out var timeoutSeconds))
        {
            client.Timeout = System.TimeSpan.FromSeconds(timeoutSeconds);
        }
    }
    
    private static string ExtractPath(string rpcMethod)
    {
        // Example: "quests/claim?UserId=7&SessionId=x" gives "quests/claim". A method without '?'
        // is used whole, which keeps the query-param mode from splitting one endpoint into many
        // keys.
        var questionIndex = rpcMethod.IndexOf('?');
        return questionIndex >= 0 ? rpcMethod.Substring(0, questionIndex) : rpcMethod;
    }
}
