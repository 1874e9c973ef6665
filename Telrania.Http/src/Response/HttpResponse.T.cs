using System;
using System.Net;
using System.Runtime.ExceptionServices;

using Core.Http;
using Telrania.Http.Request;

// In Core.Http, where its callers name it; it lives here beside the HttpRequest it carries.
namespace Core.Http
{
    /// <summary>
    /// A reply read as T, or the failure that stopped it, with the status, headers and time in
    /// milliseconds that were known by then. Made without either, it stands for a request that
    /// was never sent.
    /// </summary>
    public class HttpResponse<T>
    {
        private readonly T _result;

        public HttpResponse(HttpRequest request)
        {
            Request = request;
        }

        public HttpResponse(HttpRequest request, T result, long responseTime, HttpStatusCode? statusCode, HttpResponseHeaders headers)
            : this(request)
        {
            _result = result;
            ResponseTime = responseTime;
            StatusCode = statusCode;
            Headers = headers;
        }

        public HttpResponse(HttpRequest request, Exception exception, long responseTime, HttpStatusCode? statusCode = null, HttpResponseHeaders headers = null)
            : this(request, default(T), responseTime, statusCode, headers)
        {
            Exception = exception;
        }

        public HttpRequest Request { get; }

        public HttpStatusCode? StatusCode { get; }

        public HttpResponseHeaders Headers { get; }

        public long ResponseTime { get; }

        public Exception Exception { get; }

        /// <summary>
        /// No failure and a 2xx status.
        /// </summary>
        public bool IsSuccessful => Exception == null && StatusCode.HasValue && (int)StatusCode.Value >= 200 && (int)StatusCode.Value < 300;

        public bool IsFailed => !IsSuccessful;

        /// <summary>
        /// The failure came before any status arrived, on this side of the connection.
        /// </summary>
        public bool IsLocalException => Exception != null && !StatusCode.HasValue;

        /// <summary>
        /// Rethrows the failure, if any, with its own stack trace.
        /// </summary>
        public T GetResult()
        {
            if (Exception != null)
                ExceptionDispatchInfo.Capture(Exception).Throw();
            return _result;
        }

        public T GetResultSafe() => _result;

        /// <summary>
        /// The failure's message, or null without one.
        /// </summary>
        public string GetExceptionSafe() => Exception?.Message;
    }
}
