/*
 * Decorates another conveyor so that every request first passes through a throttler keyed by its
 * RPC address. Each of the three request methods awaits ThrottleAsync, holds the handle it returns
 * for the whole inner request and disposes it afterwards. Arguments and results pass through
 * untouched, so callers see the inner conveyor's behaviour, delayed only by whatever waiting the
 * throttler imposes for that address.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;

namespace BB.Features.Communication.Common.RequestConveyors
{
    internal class ThrottleRequestConveyorDecorator : IRequestConveyor
    {
        private readonly IRequestConveyor _conveyor;
        private readonly IRequestsThrottler _requestsThrottler;

        /// <summary>
        /// Stores both dependencies at once using tuple deconstruction.
        /// </summary>
        public ThrottleRequestConveyorDecorator(IRequestConveyor conveyor, IRequestsThrottler requestsThrottler) =>
            (_conveyor, _requestsThrottler) = (conveyor, requestsThrottler);

        public async Task<T> MakeRequestAsync<T>(RpcAddress rpcAddress, Func<object> requestDtoFactory, RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default) where T : class
        {
            // The using block disposes the throttle handle once the inner call finishes or throws.
            // If ThrottleAsync itself throws, the inner conveyor is never called.
            using (await _requestsThrottler.ThrottleAsync(rpcAddress))
                return await _conveyor.MakeRequestAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);
        }

        public async Task<UniformResponse<T>> MakeRequestSafeAsync<T>(RpcAddress rpcAddress, Func<object> requestDtoFactory,
            RequestExecutionParams reqParams, CancellationToken cancellationToken = default) where T : class
        {
            // The safe variant is throttled exactly like the plain one; the handle is held until
            // the wrapped response arrives.
            using (await _requestsThrottler.ThrottleAsync(rpcAddress))
                return await _conveyor.MakeRequestSafeAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);
        }

        public async Task<ApiResponse<T>> MakeRawRequestAsync<T>(RpcAddress rpcAddress, Func<object> requestDtoFactory, RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default) where T : class
        {
            // Raw requests share the same per-address throttling, so all three variants count
            // against the same throttler.
            using (await _requestsThrottler.ThrottleAsync(rpcAddress))
                return await _conveyor.MakeRawRequestAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);
        }
    }
}
