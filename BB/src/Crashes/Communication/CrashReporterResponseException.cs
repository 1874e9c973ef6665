/*
 * Failure of a crash-report request that did get a response: it keeps the response body and HTTP
 * status and passes no inner exception to its base.
 */
using System;
using System.Net;

namespace BB.Crashes.Communication
{
    public sealed class CrashReporterResponseException : CrashReporterHttpException
    {        
        public CrashReporterResponseException(string message, string response, HttpStatusCode statusCode, TimeSpan requestDuration)
            : base(message, requestDuration, innerException: null)
        {
            Response = response;
            StatusCode = statusCode;
        }

        public string Response { get; }
        public HttpStatusCode StatusCode { get; }
    }
}
