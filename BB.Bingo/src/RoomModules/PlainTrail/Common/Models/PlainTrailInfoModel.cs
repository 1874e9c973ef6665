/*
 * Wraps a skin name in a model that is set once through its constructor.
 */
namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailInfoModel
    {
        public readonly string SkinName;

        public PlainTrailInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
