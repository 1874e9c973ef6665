/*
 * Holds the outcome of one API call: the address, the raw HTTP response, and a parsed
 * UniformResponse, a captured exception, or both. GetResult first rethrows any captured exception
 * through ExceptionDispatchInfo, keeping its original stack trace, and only then returns the
 * result. GetResultSafe returns the result, possibly null, without checking.
 */
using System;
using Core.Http;
using System.Runtime.ExceptionServices;

namespace ApiCommunication.Network
{
    public class ApiResponse<T>
    {
        private readonly UniformResponse<T> _result;
        private readonly ExceptionDispatchInfo _exceptionInfo;

        public RpcAddress RpcAddress;
        public readonly HttpResponse<string> HttpResponse;

        public ApiResponse(RpcAddress rpcAddress, HttpResponse<string> httpResponse, UniformResponse<T> result)
        {
            RpcAddress = rpcAddress;
            HttpResponse = httpResponse;
            _result = result;
        }

        public ApiResponse(RpcAddress rpcAddress, HttpResponse<string> httpResponse, UniformResponse<T> result, Exception e)
        {
            RpcAddress = rpcAddress;
            HttpResponse = httpResponse;
            _result = result;
            _exceptionInfo = ExceptionDispatchInfo.Capture(e);
        }

        /// <summary>
        /// No result is stored, so GetResultSafe returns null for responses built this way while
        /// GetResult throws.
        /// </summary>
        public ApiResponse(RpcAddress rpcAddress, HttpResponse<string> httpResponse, Exception e)
        {
            RpcAddress = rpcAddress;
            HttpResponse = httpResponse;
            _exceptionInfo = ExceptionDispatchInfo.Capture(e);
        }

        public void EnsureSuccess()
        {
            if (_exceptionInfo != null)
            {
                // Rethrows the original exception object, not a wrapper, with the stack trace from
                // where it was first thrown.
                _exceptionInfo.Throw();
            }
        }

        public UniformResponse<T> GetResult()
        {
            EnsureSuccess();

            return _result;
        }

        public UniformResponse<T> GetResultSafe()
        {
            return _result;
        }

    }
}
