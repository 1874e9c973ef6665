/*
 * Maps a badge asset folder to its scene file by appending "/scene.object", so "badges/sale"
 * becomes "badges/sale/scene.object".
 */
namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges
{
    public class DecorationBadgePathResolver : IDecorationBadgePathResolver
    {
        public string GetBadgePath(string path)
        {
            return path + "/scene.object";
        }
    }
}
