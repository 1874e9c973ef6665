/*
 * Declares three ways to send one request to an RpcAddress, which differ only in what they return:
 * the bare T, a UniformResponse<T> or an ApiResponse<T>. Each takes a factory for the request
 * object rather than the object itself, plus optional execution parameters and a cancellation
 * token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;

namespace ApiCommunication.API.Infra.Conveyor
{
    /// <summary>
    /// Sends API requests through a chain of steps.
    /// </summary>
    public interface IRequestConveyor
    {
        Task<T> MakeRequestAsync<T>(RpcAddress rpcAddress, Func<object> requestDtoFactory,
            RequestExecutionParams executionParams = default, CancellationToken cancellationToken = default) where T : class;

        Task<UniformResponse<T>> MakeRequestSafeAsync<T>(RpcAddress rpcAddress, Func<object> requestDtoFactory,
            RequestExecutionParams reqParams = default, CancellationToken cancellationToken = default) where T : class;

        Task<ApiResponse<T>> MakeRawRequestAsync<T>(RpcAddress rpcAddress, Func<object> requestDtoFactory,
            RequestExecutionParams reqParams = default, CancellationToken cancellationToken = default) where T : class;
    }
}
