/*
 * Immutable pairing of an integer puddle scale with a state name.
 */
namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRacePuddleScaleStateModel
    {
        public readonly int Scale;
        public readonly string State;

        public HorseRacePuddleScaleStateModel(int scale, string state)
        {
            Scale = scale;
            State = state;
        }
    }
}
