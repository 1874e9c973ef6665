/*
 * Holds only a balloon skin name.
 */
namespace BB.Bingo.RoomModules.Balloons.Common.Models
{
    internal class BalloonsInfoModel
    {
        public readonly string SkinName;
        
        public BalloonsInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
