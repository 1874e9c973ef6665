/*
 * Groups the doors shown on one mini-game level under that level's number.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Doors.Common.Models
{
    public class DoorsMiniGameLevelModel
    {
        public readonly int LevelNumber;
        public readonly IReadOnlyList<DoorsMiniGameLevelItemModel> Doors;

        public DoorsMiniGameLevelModel(int levelNumber, IReadOnlyList<DoorsMiniGameLevelItemModel> doors)
        {
            LevelNumber = levelNumber;
            Doors = doors;
        }
    }
}
