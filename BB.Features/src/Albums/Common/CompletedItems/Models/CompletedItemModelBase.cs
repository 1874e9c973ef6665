/*
 * Shared completed-item data: the type that selects the popup, the album id, and the feed post for
 * sharing.
 */
using BB.Features.Feed.Model;

namespace BB.Features.Albums.Common.CompletedItems.Models
{
    public abstract class CompletedItemModelBase
    {
        public CompletedItemType ItemType;
        public int AlbumId;
        public FeedpostModel FeedpostModel;
    }
}
