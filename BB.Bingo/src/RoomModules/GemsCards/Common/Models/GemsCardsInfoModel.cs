/*
 * Immutable skin name and hidden-mode flag. Hidden mode makes the info provider report the module
 * as inactive.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class GemsCardsInfoModel
    {
        public readonly string SkinName;
        public readonly bool IsHiddenMode;

        public GemsCardsInfoModel(string skinName, bool isHiddenMode)
        {
            SkinName = skinName;
            IsHiddenMode = isHiddenMode;
        }
    }
}
