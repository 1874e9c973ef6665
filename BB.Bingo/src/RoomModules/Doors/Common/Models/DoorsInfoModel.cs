/*
 * Holds the skin name for the Doors module.
 */
namespace BB.Bingo.RoomModules.Doors.Common.Models
{
    public class DoorsInfoModel
    {
        public readonly string SkinName;

        public DoorsInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
