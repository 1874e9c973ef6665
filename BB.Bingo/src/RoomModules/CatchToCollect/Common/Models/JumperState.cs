/*
 * Lists the four states a jumper can be in.
 */
namespace BB.Bingo.RoomModules.CatchToCollect.Common.Models
{
    public enum JumperState 
    {
        Hid,
        Showed,
        Collected,
        Pending
    }
}
