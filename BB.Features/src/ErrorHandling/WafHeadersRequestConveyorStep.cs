/*
 * Conveyor step that runs the request first and then checks the response headers for a WAF marker.
 * When exactly one X-errortype value equals "WAF", the response is replaced with one carrying a
 * WafHttpResponseException built from the X-supportid header and the RPC method. Any other
 * response passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Zuul;
using Core.Http;
using Telrania.Http.Request;

namespace BB.Features.ErrorHandling
{
    public class WafHeadersRequestConveyorStep : IZuulRequestConveyorStep
    {
        private const string ErrorTypeHeaderKey = "X-errortype";
        private const string WafSupportIdHeaderKey = "X-supportid";

        private const string ErrorTypeWaf = "WAF";

        public async Task<ApiResponse<T>> ProcessAsync<T>(Func<Task<ApiResponse<T>>> func, RequestExecutionParams reqParams)
        {
            ApiResponse<T> response = await func();

            HttpResponseHeaders responseHeaders = response.HttpResponse?.Headers;

            // Null headers, a missing header, several values, or a different value all skip the
            // replacement. The comparison is ordinal, so "waf" does not match.
            if (!(responseHeaders is null)
                && responseHeaders.TryGet(ErrorTypeHeaderKey, out IReadOnlyList<string> errorTypeValues)
                && errorTypeValues.Count == 1
                && errorTypeValues.First().Equals(ErrorTypeWaf)
                )
            {
                IReadOnlyList<string> supportIds;
                var wafException = new WafHttpResponseException(
                    responseHeaders.TryGet(WafSupportIdHeaderKey, out supportIds) ? supportIds.FirstOrDefault() : string.Empty,
                    response.RpcAddress.RpcMethod);

                // The new response rebuilds a request from the RPC address and attaches the
                // exception both to the HTTP response and to the API response.
                response = new ApiResponse<T>(
                    response.RpcAddress, new HttpResponse<string>(
                        new HttpRequest(
                            response.RpcAddress.HttpMethod,
                            response.RpcAddress.RpcMethod,
                            null,
                            RequestPlacement.Unspecified,
                            null,
                            "application/x-www-form-urlencoded",
                            true),
                        wafException,
                        0L, null),
                    wafException);
            }

            return response;
        }
    }
}
