/*
 * Try-pattern lookup of the rank panel promo badge path, which takes no modifier.
 */
namespace BB.Bingo.Room.Common.Mods.PathResolvers
{
    internal interface IModPromoBadgeRankPanelPathResolver
    {
        bool TryResolvePromoBadgePath(out string path);
    }
}
