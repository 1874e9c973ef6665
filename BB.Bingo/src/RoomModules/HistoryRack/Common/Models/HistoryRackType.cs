/*
 * History rack kinds numbered from 1, so the default value 0 matches no member.
 */
namespace BB.Bingo.RoomModules.HistoryRack.Common.Models
{
    enum HistoryRackType
    {
        BallsRack = 1,
        CollectionRack = 2
    }
}
