/*
 * Carries a black-out skin name that is set at construction and read-only afterwards.
 */
namespace BB.Bingo.RoomModules.BlackOut.Common.Models
{
    internal class BlackOutInfoModel
    {
        public readonly string SkinName;

        public BlackOutInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
