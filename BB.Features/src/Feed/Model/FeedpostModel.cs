/*
 * Read-only view of one feed post: an event type plus brag data, with a shared Empty instance.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BB.Features.Feed.Model
{
    public class FeedpostModel
    {
        public readonly FeedpostEventType Type;
        public readonly ReadOnlyDictionary<string, object> Brag;

        public readonly bool IsEmpty;
        public static readonly FeedpostModel Empty = new FeedpostModel(FeedpostEventType.Empty, new Dictionary<string, object>());

        /// <summary>
        /// The dictionary is wrapped, not copied. IsEmpty is true only for the Empty event type,
        /// whatever the data holds.
        /// </summary>
        public FeedpostModel(FeedpostEventType type, Dictionary<string, object> bragInfo)
        {
            Type = type;
            Brag = new ReadOnlyDictionary<string, object>(bragInfo);
            IsEmpty = Type == FeedpostEventType.Empty;
        }
    }
}
