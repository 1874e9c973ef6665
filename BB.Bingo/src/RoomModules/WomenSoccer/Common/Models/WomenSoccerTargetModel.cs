/*
 * Describes a target by number, size, value and boost value; all four are stored exactly as given.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerTargetModel
    {
        public readonly int Number;
        public readonly int Size;
        public readonly int Value;
        public readonly int BoostValue;

        public WomenSoccerTargetModel(int number, int size, int value, int boostValue)
        {
            Number = number;
            Size = size;
            Value = value;
            BoostValue = boostValue;
        }
    }
}
