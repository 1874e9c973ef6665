/*
 * Immutable per-room settings taken from server data: the skin name selects the asset bundles, and
 * the flag is passed on to celebration popups.
 */
namespace BB.Bingo.RoomModules.YouCanWin.Common.Models
{
    internal class YouCanWinInfoModel
    {
        public readonly string SkinName;
        public readonly bool ShowChangePatternAnimation;

        public YouCanWinInfoModel(string skinName,
                                  bool showChangePatternAnimation)
        {
            SkinName = skinName;
            ShowChangePatternAnimation = showChangePatternAnimation;
        }
    }
}
