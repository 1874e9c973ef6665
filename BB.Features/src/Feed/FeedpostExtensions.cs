/*
 * Linear search over brag entries that returns the first entry whose type equals the requested
 * event type, or null when none matches.
 */
using BB.Features.Feed.Dto;
using BB.Features.Feed.Model;

namespace BB.Features.Feed
{
    public static class FeedpostExtensions
    {
        public static BragInfoDto FindBragInfo(this BragInfoDto[] brags, FeedpostEventType type)
        {
            foreach (var brag in brags)
            {
                if (brag.type == type)
                    return brag;
            }

            return null;
        }
    }
}
