/*
 * Places an album can be opened from; values start at one, so zero is unnamed.
 */
namespace BB.Features.Albums.Common.Analytics
{
    public enum OpenAlbumSource
    {
        FeaturedDock = 1,
        Inventory = 2,
        Deeplink = 3
    }
}
