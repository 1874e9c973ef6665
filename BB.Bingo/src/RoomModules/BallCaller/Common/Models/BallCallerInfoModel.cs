/*
 * Holds a ball caller skin name, set once at construction.
 */
namespace BB.Bingo.RoomModules.BallCaller.Common.Models
{
    internal class BallCallerInfoModel
    {
        public readonly string SkinName;

        public BallCallerInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
