/*
 * Holds the skin name that MinionsPathResolver uses to build every bundle path.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    internal class MinionsInfoModel
    {
        public readonly string SkinName;

        public MinionsInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
