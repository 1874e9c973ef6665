/*
 * Runs API requests through a chain of IRequestConveyorStep wrappers around
 * IApiRequestManager.MakeRawRequestAsync. Steps must be assigned before any call, because Decorate
 * enumerates it on every request. The three public methods build the same chain and differ in what
 * they hand back: only the data, the UniformResponse, or the raw ApiResponse without throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra;
using ApiCommunication.Network;
using Core;
using Core.Http;
using Telrania.Http.Exceptions;
using Telrania.Http.Request;
using Core.Utils;

namespace ApiCommunication.API.Infra.Conveyor
{
    public class RequestConveyor : IRequestConveyor
    {
        private readonly IApiRequestManager _apiRequestManager;

        public RequestConveyor(IApiRequestManager apiRequestManager)
        {
            _apiRequestManager = apiRequestManager;
        }

        /// <summary>
        /// Order matters: Decorate wraps in list order, so the last step is the outermost one and
        /// runs first.
        /// </summary>
        public IEnumerable<IRequestConveyorStep> Steps { get; set; }

        public async Task<T> MakeRequestAsync<T>(
            RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default
        ) where T : class
        {
            ApiResponse<T> apiResponse = null;
            // Only AppException is turned into a failed response here; any other exception from
            // the chain propagates to the caller.
            try
            {
                // The DTO factory is invoked inside the innermost delegate, so a step that calls
                // the delegate again, such as a retry, gets a freshly built request each time.
                apiResponse = await TaskUtils.Run(() => Decorate(() =>
                    _apiRequestManager.MakeRawRequestAsync<T>(rpcAddress, requestDtoFactory(), cancellationToken),
                    reqParams)(),
                    cancellationToken);
            }
            catch (AppException e)
            {
                // getting response by apiResponse will throw context aware nested exception
                apiResponse = FailedResponse<T>(rpcAddress, e);
            }

            if (apiResponse != null)
            {
                return apiResponse.GetResult().Data;
            }
            // Reached when a step returned null.
            throw new NoResponseException("Improper conveyor step implementation");
        }

        /// <summary>
        /// Same chain and error handling as MakeRequestAsync, but it returns the UniformResponse
        /// from GetResult rather than only its Data.
        /// </summary>
        public async Task<UniformResponse<T>> MakeRequestSafeAsync<T>(
            RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default
        ) where T : class
        {
            ApiResponse<T> apiResponse = null;
            try
            {
                apiResponse = await TaskUtils.Run(() => Decorate(() =>
                    _apiRequestManager.MakeRawRequestAsync<T>(rpcAddress, requestDtoFactory(), cancellationToken),
                    reqParams)(),
                    cancellationToken);
            }
            catch (AppException e)
            {
                apiResponse = FailedResponse<T>(rpcAddress, e);
            }

            if (apiResponse != null)
            {
                return apiResponse.GetResult();
            }

            throw new NoResponseException("Improper conveyor step implementation");
        }

        /// <summary>
        /// Any exception from the chain, and a null result from a step, come back as a failed
        /// ApiResponse instead of being thrown.
        /// </summary>
        public async Task<ApiResponse<T>> MakeRawRequestAsync<T>(
            RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default
        ) where T : class
        {
            ApiResponse<T> response;
            try
            {
                response = await TaskUtils.Run(() => Decorate(() =>
                    _apiRequestManager.MakeRawRequestAsync<T>(rpcAddress, requestDtoFactory(), cancellationToken),
                    reqParams)(),
                    cancellationToken);
            }
            catch (Exception e)
            {
                return FailedResponse<T>(rpcAddress, e);
            }

            if (response != null)
            {
                return response;
            }

            return FailedResponse<T>(rpcAddress, new NoResponseException("Improper conveyor step implementation"));
        }

        /// <summary>
        /// Builds a response for a call that produced none. The request record uses RpcMethod as
        /// its resource and has no body, the HTTP part holds a fixed NoResponseException with 0 ms,
        /// and e is attached as the ApiResponse's exception.
        /// </summary>
        private static ApiResponse<T> FailedResponse<T>(RpcAddress rpcAddress, Exception e) where T : class
        {
            return new ApiResponse<T>(rpcAddress,
                    new HttpResponse<string>(new HttpRequest(rpcAddress.HttpMethod, rpcAddress.RpcMethod,
                        null), new NoResponseException("Improper conveyor step implementation"),
                        0),
                        e
                );
        }

        /// <summary>
        /// Each pass wraps the current delegate in one more step. For example, Steps [A, B] yield a
        /// delegate that calls B.ProcessAsync; its inner delegate calls A.ProcessAsync, whose inner
        /// delegate is the raw request.
        /// </summary>
        private Func<Task<ApiResponse<TResult>>> Decorate<TResult>(Func<Task<ApiResponse<TResult>>> func, RequestExecutionParams reqParams)
        {
            foreach (var step in Steps)
            {
                // The copy is needed because the lambda would otherwise capture func itself, which
                // is reassigned, and the step would end up calling its own wrapper.
                var funcCopy = func;
                func = () => step.ProcessAsync(funcCopy, reqParams);
            }

            return func;
        }
    }
}
