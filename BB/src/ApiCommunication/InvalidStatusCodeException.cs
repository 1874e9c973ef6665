/*
 * API exception for a response whose HTTP status was not accepted; it keeps the raw response text
 * and the status, which may be null.
 */
using System.Net;
using ApiCommunication.Exceptions;

namespace BB.ApiCommunication
{
    public class InvalidStatusCodeException : ApiResponseException
    {
        public readonly string HttpResponseString;
        public readonly HttpStatusCode? StatusCode;
        
        public InvalidStatusCodeException(string message, System.Exception inner, string requestUri, HttpStatusCode? statusCode, string httpResponseString)
            : base(message, inner, requestUri, 0)
        {
            HttpResponseString = httpResponseString;
            StatusCode = statusCode;
        }
    }
}
