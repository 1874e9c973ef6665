/*
 * Tags an application exception with a MessagingServiceErrorType; the messaging service uses
 * ConnectionInitFailed for a failed connect and ConnectionLost for a dropped link.
 */
using System;
using Core;

namespace BB.Messaging
{
    public class MessagingException : AppException
    {
        public readonly MessagingServiceErrorType ErrorType;
        
        public MessagingException(MessagingServiceErrorType errorType, string message) : base(message)
        {
            ErrorType = errorType;
        }
       
        public MessagingException(MessagingServiceErrorType errorType, string message, Exception innerException) : base(message, innerException)
        {
            ErrorType = errorType;
        }
    }
}
