/*
 * Receives error reports from the matching API, with optional detail and cause.
 */
using System;

namespace IXTALOR.Matching
{
    public interface IMessagingMatchingApiObserver
    {
        void Error(MessagingMatchingApiError error, string message = null, Exception e = null);
    }
}
