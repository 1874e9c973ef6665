/*
 * Exception for a failed API call that can carry the request URI, a numeric server error code, its
 * description and the raw response, with a constructor for each combination. TryWrap lets a caller
 * map known error codes to more specific exceptions. The first ExPair whose code equals ErrorCode
 * has its factory called with this exception, and the result is thrown.
 */
using System;
using Core;

namespace ApiCommunication.Exceptions
{
    public class ApiResponseException : AppException
    {
        public readonly string Uri;
        public readonly long ErrorCode;
        public readonly string ErrorDescription;
        public readonly string Response;
        
        public ApiResponseException(string message) : base(message)
        {
            // Only this one-argument constructor rejects a null, empty or whitespace message; the
            // others accept any message.
            if (string.IsNullOrWhiteSpace(message)) throw new ArgumentException("message shouldn't be empty");
        }
        
        public ApiResponseException(string message, Exception inner) : base(message, inner)
        {
        }

        public ApiResponseException(string message, string uri) : base(message)
        {
            Uri = uri;
        }
        
        /// <summary>
        /// For errorCode 404 the message reads "Server returned following error code: 404".
        /// </summary>
        public ApiResponseException(string uri, long errorCode) : base($"Server returned following error code: {errorCode}")
        {
            Uri = uri;
            ErrorCode = errorCode;
        }

        public ApiResponseException(string uri, long errorCode, string errorDescription, string response = null) : base($"Server returned following error code: {errorCode}, description: {errorDescription}")
        {
            Uri = uri;
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            Response = response;
        }

        public ApiResponseException(string message, Exception inner, string uri, long errorCode) : base(message, inner)
        {
            Uri = uri;
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Returns normally when no pair matches or none are given. Constructors that set no code
        /// leave ErrorCode at 0, so a pair with code 0 matches them.
        /// </summary>
        public void TryWrap(params ExPair[] exPairs)
        {
            foreach(var pair in exPairs)
            {
                if (pair.Code == ErrorCode) throw pair.ExceptionFunc(this);
            }
        }
    }

    public class ExPair
    {
        /// <summary>
        /// An int compared against the long ErrorCode, so a server code outside the int range can
        /// never match a pair.
        /// </summary>
        public int Code { get; private set; }
        public Func<ApiResponseException, ApiResponseException> ExceptionFunc { get; private set; }

        public ExPair(int code, Func<ApiResponseException, ApiResponseException> exceptionFunc)
        {
            Code = code;
            ExceptionFunc = exceptionFunc;
        }
    }
}
