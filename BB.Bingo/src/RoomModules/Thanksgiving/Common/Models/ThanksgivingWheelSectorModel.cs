/*
 * One wheel sector with an id, a value and a type, and the type is kept as a raw int.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingWheelSectorModel
    {
        public readonly int Id;
        public readonly int Value;
        public readonly int Type;

        public ThanksgivingWheelSectorModel(int id, int value, int type)
        {
            Id = id;
            Value = value;
            Type = type;
        }
    }
}
