/*
 * An ApiResponseException used for replies whose content could not be processed; both constructors
 * pass the message and inner exception to the base.
 */
using System;
using ApiCommunication.Exceptions;

namespace ApiCommunication.Exceptions
{
    public class BadResponseException : ApiResponseException
    {
        public BadResponseException(string message)
            : base(message)
        { }
        public BadResponseException(string message, Exception exception)
            : base(message, exception)
        { }
    }
}
