using System.Net.Http;
using ApiCommunication.Network;

namespace ApiCommunication.API.Infra
{
    /// <summary>
    /// Applies an RPC address's settings to the client that sends it.
    /// </summary>
    public interface IHttpClientConfigurator
    {
        void Configure(HttpClient client, RpcAddress rpcAddress);
    }
}
