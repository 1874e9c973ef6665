/*
 * Codes identifying which stage of a matching request failed, passed to the observer.
 */
namespace IXTALOR.Matching
{
    public enum MessagingMatchingApiError
    {
        RequestFailed,
        NonSuccessStatusCode,
        ReadResponseFailed,
        DeserializeFailed,
        NonSuccessResponse,
        InvalidResponse,
        WafRejected
    }
}
