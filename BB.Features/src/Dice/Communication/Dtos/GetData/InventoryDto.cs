/*
 * Holds a roll count and current and maximum point values.
 */
namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class InventoryDto
    {
        public int rolls;
        public int currentPoints;
        public int maxPoints;
    }
}
