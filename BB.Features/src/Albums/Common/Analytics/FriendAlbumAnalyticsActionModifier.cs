/*
 * Prefixes every action with friend_; for example, album_set_open becomes friend_album_set_open.
 */
namespace BB.Features.Albums.Common.Analytics
{
    internal class FriendAlbumAnalyticsActionModifier : IAlbumAnalyticsActionModifier
    {
        public string Modify(string action)
        {
            return "friend_" + action;
        }
    }
}
