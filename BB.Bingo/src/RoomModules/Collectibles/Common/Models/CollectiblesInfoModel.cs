/*
 * Holds the collectibles skin name, which the path resolver uses to build bundle ids.
 */
namespace BB.Bingo.RoomModules.Collectibles.Common.Models
{
    internal class CollectiblesInfoModel
    {
        public readonly string SkinName;

        public CollectiblesInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
