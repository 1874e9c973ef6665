/*
 * Holds the current and next album navigation states; setting the current state returns a
 * direction, and the holder tells whether a page is being navigated to for the first time.
 */
namespace BB.Features.Albums.Common.Layout
{
    internal interface IAlbumNavigationStateHolder
    {
        NavigationState GetCurrent();
        NavigationState GetNext();
        NavigationDirection SetCurrent(NavigationState state);
        bool IsFirstNavigation(AlbumPage page);
    }
}
