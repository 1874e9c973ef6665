/*
 * Signals slot messaging data errors as an AppException that also carries an integer error code.
 * Both constructors set ErrorCode, and the second also passes the inner exception to the base.
 */
using System;
using Core;

namespace BB.Slots.Common.Networking.Exceptions
{
    public class SlotMessagingDataException : AppException
    {
        /// <summary>
        /// ErrorCode is readonly, so it is fixed at construction.
        /// </summary>
        public readonly int ErrorCode;
        
        public SlotMessagingDataException(string message, int errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        public SlotMessagingDataException(string message, int errorCode, Exception inner) : base(message, inner)
        {
            ErrorCode = errorCode;
        }
    }
}
