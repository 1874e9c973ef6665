/*
 * Immutable holder of a horse race skin name.
 */
namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceInfoModel
    {
        public readonly string SkinName;

        public HorseRaceInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
