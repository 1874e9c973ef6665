/*
 * App exception for a transaction that was already processed, carrying a numeric error code
 * alongside the message.
 */
using Core;

namespace BB.Features.CityDisconnect
{
    internal class TransactionAlreadyProcessedException : AppException
    {
        public readonly long ErrorCode;

        public TransactionAlreadyProcessedException(long errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
