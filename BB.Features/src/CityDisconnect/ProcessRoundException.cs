/*
 * An AppException that also carries the numeric error code of the failed response.
 */
using Core;

namespace BB.Features.CityDisconnect
{
    internal class ProcessRoundException : AppException
    {
        public readonly long ErrorCode;

        public ProcessRoundException(long errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
