/*
 * Immutable holder of the obstacle trail's skin name, set in the constructor.
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailInfoModel
    {
        public readonly string SkinName;

        public ObstacleTrailInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
