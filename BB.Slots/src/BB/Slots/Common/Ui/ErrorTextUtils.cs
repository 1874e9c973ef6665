/*
 * Turns error codes and exceptions into display text from LanguageManager. A positive code plus
 * 1000 gives a text id, and a code that is not positive or has no text falls back to text 1100. An
 * exception carrying an API error code goes through that code path; any other exception shows its
 * own message.
 */
using System;
using ApiCommunication.Exceptions;
using BB.Features.Communication.StaticData;

namespace BB.Slots.Common.Ui
{
    public static class ErrorTextUtils
    {
        private const int ErrorCodeTextIdOffset = 1000;

        public static string GetErrorMessage(int code)
        {
            // Code 5 gives text id 1005.
            var textId = code + ErrorCodeTextIdOffset;

            if (code <= 0 || !LanguageManager.ContainsKey(textId))
            {
                return LanguageManager.GetText(1100);
            }

            return LanguageManager.GetText(textId);
        }

        public static string GetErrorMessage(Exception exception)
        {
            var code = GerErrorCode(exception);

            // Non-API exceptions get code 0 here, as do API codes that are not positive, so the
            // exception's Message is shown, or an empty string for null.
            if (code <= 0)
            {
                return GetExceptionMessage(exception);
            }

            return GetErrorMessage(code);
        }

        public static int GerErrorCode(Exception exception)
        {
            return (exception is ApiResponseException exc) ? (int) exc.ErrorCode : 0;
        }

        private static string GetExceptionMessage(Exception exception)
        {
            if (exception == null)
            {
                return string.Empty;
            }

            return exception.Message;
        }
    }
}
