/*
 * Turns a finished API call into an API_REQUEST event for the event stream. The generic overload
 * takes the method, media type and result fields from an ApiResponse and passes them to the
 * detailed overload. That overload runs the request URI and query through the policy helpers
 * before placing them in the event, and divides ResponseTime by 1000.
 */
using EventStream;
using ApiCommunication.Network;
using BB.Features.EventStream;
using BB.Logging;
using Core.Http;

namespace BB.Features.Communication.Common
{
    public class ApiRequestLoggingHelper
    {
        public static Event CreateApiRequestEvent<T>(ApiResponse<T> response)
        {
            // GetResultSafe is read three times; a null result gives isError true, error code 0
            // and a null description.
            return CreateApiRequestEvent(
                response.HttpResponse,
                response.RpcAddress.RpcMethod,
                response.RpcAddress.MediaType,
                response.GetResultSafe()?.IsSuccessful != true,
                response.GetResultSafe()?.ErrorCode ?? 0,
                response.GetResultSafe()?.ErrorDescription
                );
        }
        
        public static Event CreateApiRequestEvent<T>(
            HttpResponse<T> httpResponse,
            string rpcMethod,
            string mediaType,
            bool isError,
            long errorCode = 0,
            string errorDescription = null
            )
        {
            var query = httpResponse.Request.Query;
            // JSON bodies go through the JSON helper and then get extra quote escaping; any other
            // media type is handled as a URI query string.
            query =  mediaType == "application/json"
                ? EventStreamUtils.AddExtraEscapeToQuotes(DataObfuscationPolicy.ObfuscateJson(query))
                : DataObfuscationPolicy.ObfuscateUriQuery(query);
            
            return GeneratedEvents.API_REQUEST(
                httpResponse.ResponseTime / 1000f,
                DataObfuscationPolicy.ObfuscateUri(httpResponse.Request.Uri),
                query,
                rpcMethod,
                httpResponse.StatusCode != null ? (int)httpResponse.StatusCode : 0,
                isError,
                errorCode.ToString(),
                errorDescription
                );
        }
    }
}
