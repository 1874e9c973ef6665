/*
 * Error record handed to reporters. ErrorCode, Message and Exception are fixed at construction.
 * ResendInfo starts empty so first-time logs carry no resend prefix, and context and device log
 * info are filled in later.
 */
using System;

namespace BB.Features.ErrorHandling.ErrorReporter
{
    public class ReportableError
    {
        public readonly int ErrorCode;
        public readonly string Message;
        public readonly Exception Exception;
        public ErrorContextBase ErrorContext;
        public string ResendInfo;
        public string DeviceLogInfo;
        public string DomainMessage;

        public ReportableError(int errorCode, string message = "", Exception exception = null)
        {
            ErrorCode = errorCode;
            Message = message;
            Exception = exception;
            ResendInfo = string.Empty;
        }
    }
}
