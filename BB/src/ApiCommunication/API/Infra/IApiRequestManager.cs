using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;

namespace ApiCommunication.API.Infra
{
    /// <summary>
    /// Sends one HTTP call for an RPC address and returns the reply or the failure.
    /// </summary>
    public interface IApiRequestManager : IDisposable
    {
        Task<ApiResponse<T>> MakeRawRequestAsync<T>(RpcAddress rpcAddress, object request,
            CancellationToken cancellationToken = default) where T : class;
    }
}
