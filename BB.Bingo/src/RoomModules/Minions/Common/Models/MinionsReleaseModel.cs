/*
 * Describes a creature released onto a card square, with its bar size, an extra amount and a
 * cooldown length.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    public class MinionsReleaseModel
    {
        public readonly int CardId;
        public readonly int SquareIndex;
        public readonly int CreatureId;
        public readonly int BarSize;
        public readonly int ExtraAmount;
        public readonly int CoolDownLength;
        public readonly bool IsCoolDownActive;

        public MinionsReleaseModel(int cardId, int squareIndex, int creatureId, int barSize, int amount,
            int coolDownLength)
        {
            CardId = cardId;
            SquareIndex = squareIndex;
            CreatureId = creatureId;
            BarSize = barSize;
            ExtraAmount = amount;
            CoolDownLength = coolDownLength;
            // Derived once in the constructor. A length of 3 makes this true, while 0 or any
            // negative length makes it false.
            IsCoolDownActive = CoolDownLength > 0;
        }
    }
}
