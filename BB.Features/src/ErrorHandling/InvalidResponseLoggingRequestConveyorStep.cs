/*
 * Runs the wrapped request and then inspects its response. It looks for an HttpRequestException
 * whose message, or whose inner IOException's message, contains the invalid-response text, and
 * reports a ReportableError to the silent error handler when it finds one. The response is
 * returned unchanged, so this step only observes.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Zuul;

namespace BB.Features.ErrorHandling
{
    public class InvalidResponseLoggingRequestConveyorStep : IZuulRequestConveyorStep
    {
        /// <summary>
        /// Matched as a substring, so extra text around it in either message still counts.
        /// </summary>
        private const string InvalidResponseMessage = "The server returned an invalid or unrecognized response";
        private readonly ISilentErrorHandler _errorHandler;

        public InvalidResponseLoggingRequestConveyorStep(ISilentErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public async Task<ApiResponse<T>> ProcessAsync<T>(Func<Task<ApiResponse<T>>> func,
            RequestExecutionParams reqParams)
        {
            // Awaited outside the try, so a failure of the request itself still reaches the
            // caller.
            var apiResponse = await func();
            try
            {
                var httpResponse = apiResponse.HttpResponse;
                var responseException = httpResponse.Exception;
                if (responseException is HttpRequestException httpException)
                {
                    if (httpException.Message.Contains(InvalidResponseMessage)
                    ||
                    (httpException.InnerException is System.IO.IOException ioException
                    && ioException.Message.Contains(InvalidResponseMessage)))
                    {
                        // The report names the RPC method and status code, and anything thrown
                        // while building or handling it is swallowed by the empty catch.
                        _errorHandler.Handle(
                            new ReportableError(Errors.InvalidResponseException, 
                                $"InvalidResponse for ({apiResponse.RpcAddress.RpcMethod}) request with ({apiResponse.HttpResponse.StatusCode}) status.",
                                httpResponse.Exception)); 
                    }
                }
            }
            catch (Exception)
            {
            }

            return apiResponse;
        }
    }
}
