/*
 * Wraps DefaultApiLogger and forwards each logging callback to it. Execution and processing
 * callbacks are dropped when the request URI contains any entry of a fixed ignore list. Start and
 * invalid-response callbacks always pass through, so ignored endpoints still log their request
 * start and any broken response.
 */
using ApiCommunication.Exceptions;
using ApiCommunication.Logger;
using ApiCommunication.Network;
using Core.Http;
using System.Linq;

namespace BB.ApiCommunication
{
    public class BingoBlitzApiLogger : IApiLogger
    { 
        private readonly IApiLogger _apiLoggerImplementation = new DefaultApiLogger();

        /// <summary>
        /// Each entry is matched as a substring anywhere in the URI, so "/staticData" also
        /// suppresses longer paths that contain it. The match is case-sensitive because
        /// string.Contains(string) compares ordinally.
        /// </summary>
        private readonly string[] _ignoreList = {"/staticData", "auth/index", "user/checkUpdates"};

        public void OnStart(RpcAddress rpcAddress, object request)
        {
            _apiLoggerImplementation.OnStart(rpcAddress, request);
        }

        public void OnExecuted(HttpResponse<string> response)
        {
            // A null or empty URI skips the filter, so the callback is still forwarded and logged.
            if (!string.IsNullOrEmpty(response.Request.Uri) &&
                _ignoreList.Any(s => response.Request.Uri.Contains(s)))
            {
                return;
            }
            _apiLoggerImplementation.OnExecuted(response);
        }

        public void OnProcessed<T>(RpcAddress rpcAddress, object request, HttpResponse<string> response, UniformResponse<T> apiResponse)
        {
            if (!string.IsNullOrEmpty(response.Request.Uri) &&
                _ignoreList.Any(s => response.Request.Uri.Contains(s)))
            {
                return;
            }
            _apiLoggerImplementation.OnProcessed(rpcAddress, request, response, apiResponse);
        }

        public void OnInvalidResponse(RpcAddress rpcAddress, object request, HttpResponse<string> response,
            InvalidResponseException ex)
        {
            _apiLoggerImplementation.OnInvalidResponse(rpcAddress, request, response, ex);
        }
    }
}
