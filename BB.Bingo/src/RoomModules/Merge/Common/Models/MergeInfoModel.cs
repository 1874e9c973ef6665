/*
 * Converted merge info; holds the skin name that selects the asset bundle folder.
 */
namespace BB.Bingo.RoomModules.Merge.Common.Models
{
    internal class MergeInfoModel
    {
        public readonly string SkinName;

        public MergeInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
