/*
 * Deep link tracking: a historical source of tracked URLs, the open URL, dequeuing a URL, and
 * Reset.
 */
using Core.Events;

namespace BB.Features.Analytics.DeepLink
{
    public interface IDeepLinksTrackingService
    {
        HistoricalEventSource<string> TrackUrl { get; }

        string OpenUrl { get; }

        string DequeueUrl();

        void Reset();
    }
}
