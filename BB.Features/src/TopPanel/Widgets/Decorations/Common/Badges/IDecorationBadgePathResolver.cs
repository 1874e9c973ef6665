/*
 * Maps a given path string to a decoration badge path.
 */
namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges
{
    public interface IDecorationBadgePathResolver
    {
        string GetBadgePath(string path);
    }
}
