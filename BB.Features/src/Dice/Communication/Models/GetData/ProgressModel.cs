/*
 * Immutable pair of a current value and a goal; nothing stops Current from passing Goal.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
    public class ProgressModel
    {
        public readonly int Current;
        public readonly int Goal;

        public ProgressModel(int current, int goal)
        {
            this.Current = current;
            this.Goal = goal;
        }
    }
}
