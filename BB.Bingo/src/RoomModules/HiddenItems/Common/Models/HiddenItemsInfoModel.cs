/*
 * Holds the skin name that selects the hidden-items asset bundles.
 */
namespace BB.Bingo.RoomModules.HiddenItems.Common.Models
{
    internal class HiddenItemsInfoModel
    {
        public readonly string SkinName;

        public HiddenItemsInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
