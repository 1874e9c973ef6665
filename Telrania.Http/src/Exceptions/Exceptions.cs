/*
 * Two exception types for failed HTTP calls. IncompleteResponseException carries an HttpResponse
 * alongside the inner exception. NoResponseException reports that no usable response arrived and
 * can name the address, whether the failure was local, and any status.
 */
using Telrania.Http.Response;

using System;
using System.Net;

namespace Telrania.Http.Exceptions
{
    public class IncompleteResponseException : Exception
    {
        /// <summary>
        /// Assigned once in the constructor without a null check, so it holds whatever the caller
        /// passed.
        /// </summary>
        public readonly HttpResponse Response;

        public IncompleteResponseException(string message, HttpResponse httpResponseBase, Exception e) :
            base(message, e)
        {
            Response = httpResponseBase;
        }
    }

    public class NoResponseException : Exception
    {
        public NoResponseException(string message) : base(message)
        {
        }

        public NoResponseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Also names the address, whether the failure was local (no status arrived) and the
        /// status, if any.
        /// </summary>
        public NoResponseException(string message, Exception innerException, string uri, bool isLocalException = false, HttpStatusCode? statusCode = null)
            : base(message, innerException)
        {
            Uri = uri;
            IsLocalException = isLocalException;
            StatusCode = statusCode;
        }

        /// <summary>
        /// Null when either shorter constructor is used; those also leave IsLocalException false
        /// and StatusCode null.
        /// </summary>
        public string Uri { get; }

        public bool IsLocalException { get; }

        public HttpStatusCode? StatusCode { get; }
    }
}
