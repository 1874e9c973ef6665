/*
 * Mutable inventory counts. Rolls, CurrentPoints and MaxPoints all have public setters, and
 * nothing keeps CurrentPoints within MaxPoints.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
    public class InventoryModel
    {
        public InventoryModel(int rolls, int currentPoints, int maxPoints)
        {
            this.Rolls = rolls;
            this.CurrentPoints = currentPoints;
            this.MaxPoints = maxPoints;
        }

        public int Rolls { set; get; }
        public int CurrentPoints { set; get; }
        public int MaxPoints { set; get; }
    }
}
