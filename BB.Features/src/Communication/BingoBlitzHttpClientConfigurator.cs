/*
 * Extends the default HttpClient setup with a fixed User-Agent, headers taken from dynamic config,
 * and an optional timeout for each RPC method. The base configuration runs first, and the
 * additions are layered on top of it.
 */
using System.Net.Http;
using BB.Environment;
using ApiCommunication.API.Infra;
using ApiCommunication.Network;

namespace BB.Features.Communication
{
    public class BingoBlitzHttpClientConfigurator : DefaultHttpClientConfigurator
    {
        private readonly IUserAgentProvider _userAgentProvider;
        private readonly ICustomTimeoutsProvider _customTimeoutsProvider;
        private readonly ICustomHeadersProvider _customHeadersProvider;

        public BingoBlitzHttpClientConfigurator(
            IUserAgentProvider userAgentProvider,
            ICustomTimeoutsProvider customTimeoutsProvider,
            ICustomHeadersProvider customHeadersProvider)
        {
            _userAgentProvider = userAgentProvider;
            _customTimeoutsProvider = customTimeoutsProvider;
            _customHeadersProvider = customHeadersProvider;
        }

        public override void Configure(HttpClient client, RpcAddress rpcAddress)
        {
            base.Configure(client, rpcAddress);

            // Stops the client from sending "Expect: 100-continue", so a request body goes out
            // without waiting for an interim server reply.
            client.DefaultRequestHeaders.ExpectContinue = false;
            client.DefaultRequestHeaders.Add("User-Agent", _userAgentProvider.UserAgent);

            foreach (var header in _customHeadersProvider.GetHeaders())
            {
                client.DefaultRequestHeaders.Add(header.Key, header.Value);
            }
            
            // The lookup key is the RPC method. When there is no entry, the timeout set by the
            // base class stays. Config values are treated as seconds, so 30 becomes a 30-second
            // timeout. HttpClient rejects a Timeout change once it has started sending requests.
            if (_customTimeoutsProvider.TryGetValue(rpcAddress.RpcMethod, out var timeout))
            {
                client.Timeout = System.TimeSpan.FromSeconds(timeout);
            }
        }
    }
}
