/*
 * Hooks that receive an API call's address and request object, the raw HttpResponse<string>, and
 * then either the parsed UniformResponse<T> or an InvalidResponseException for that same response.
 */
using ApiCommunication.Exceptions;
using ApiCommunication.Network;
using Core.Http;

namespace ApiCommunication.Logger
{
    /// <summary>
    /// Told of each stage of an API call.
    /// </summary>
    public interface IApiLogger
    {
        void OnStart(RpcAddress rpcAddress, object request);

        void OnExecuted(HttpResponse<string> response);

        void OnProcessed<T>(RpcAddress rpcAddress, object request, HttpResponse<string> response,
            UniformResponse<T> apiResponse);

        void OnInvalidResponse(RpcAddress rpcAddress, object request, HttpResponse<string> response,
            InvalidResponseException ex);
    }
}
