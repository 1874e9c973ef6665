/*
 * Exception for round results that are still in progress, carrying a numeric error code alongside
 * the message.
 */
using System;

namespace BB.Features.CityDisconnect
{
    internal class RoundResultsAreInProgressException : Exception
    {
        public readonly long ErrorCode;

        public RoundResultsAreInProgressException(long errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
