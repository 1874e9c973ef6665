namespace BB.Features.Albums.Common.Analytics
{
    /// <summary>
    /// Reports the navigation in a friend's album.
    /// </summary>
    internal interface IFriendAlbumAnalytics : IAlbumAnalytics
    {
    }
}
