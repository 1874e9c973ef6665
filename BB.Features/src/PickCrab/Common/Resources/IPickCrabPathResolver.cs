/*
 * Maps a theme name to asset paths: the dock icon and its facelift variant, the event symbol, the
 * progress symbol and the extra-pick icon.
 */
namespace BB.Features.PickCrab.Common.Resources
{
    internal interface IPickCrabPathResolver
    {
        string GetFeaturedDockIconPath(string themeName);

        string GetFeaturedDockIconFaceliftPath(string themeName);

        string GetEventSymbolIconPath(string themeName);

        string GetProgressSymbolIconPath(string themeName);

        string GetExtraPickIconPath(string themeName);
    }
}
