/*
 * Applies an RpcAddress's settings to a freshly created HttpClient: the timeout when UseTimeout is
 * set, If-Modified-Since at the current UTC time for GET, and each of the address's headers.
 */
using System;
using System.Net.Http;
using ApiCommunication.Network;
using BB;
using Core.Http;
using Core.Network;

namespace ApiCommunication.API.Infra
{
    public class DefaultHttpClientConfigurator : IHttpClientConfigurator
    {
        public virtual void Configure(HttpClient client, RpcAddress rpcAddress)
        {
            if (rpcAddress.UseTimeout)
            {
                client.Timeout = rpcAddress.Timeout;
            }
            if (rpcAddress.HttpMethod == Telrania.Http.Request.HttpMethod.GET)
            {
                client.DefaultRequestHeaders.IfModifiedSince = DateTime.UtcNow;
            }
            // The headers go on DefaultRequestHeaders, so they apply to every request sent through
            // this client instance.
            foreach (var headerPair in rpcAddress.Headers)
            {
                client.DefaultRequestHeaders.Add(headerPair.Key, headerPair.Value);
            }
        }
    }
}
