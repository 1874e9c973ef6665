/*
 * Application exception for social network failures that carries a SocialErrorType alongside the
 * message and inner exception.
 */
using System;
using Core;

namespace BB.SocialNetwork
{
    public class SocialNetworkException : AppException
    {
        public SocialNetworkException(string message, Exception innerException, SocialErrorType errorType) : base(message, innerException)
        {
            ErrorType = errorType;
        }

        public SocialErrorType ErrorType { get; }
    }
}
