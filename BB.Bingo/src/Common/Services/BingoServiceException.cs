/*
 * Carries a numeric error code alongside the message of an application exception.
 */
using Core;

namespace BB.Bingo.Common.Services
{
    public class BingoServiceException: AppException
    {
        public readonly int ErrorCode;

        public BingoServiceException(int errorCode, string message): base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
