/*
 * Pairs a door's current multiplier with an earlier one, which may be null.
 */
namespace BB.Bingo.RoomModules.Doors.Common.Models
{
    public class DoorsMiniGameLevelItemModel
    {
        public readonly int CurrentMultiplier;
        public readonly int? OldMultiplier;

        public DoorsMiniGameLevelItemModel(int currentMultiplier, int? oldMultiplier)
        {
            CurrentMultiplier = currentMultiplier;
            OldMultiplier = oldMultiplier;
        }
    }
}
