/*
 * Immutable progress bar state with current, min and max values and an update type; nothing checks
 * that Current lies between Min and Max.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
    public class ProgressBarModel
    {
        public readonly int Current;
        public readonly int Min;
        public readonly int Max;
        public readonly UpdateProgressType UpdateProgressType;
        
        public ProgressBarModel(int current, int min, int max, UpdateProgressType updateProgressType)
        {
            this.Current = current;
            this.Min = min;
            this.Max = max;
            this.UpdateProgressType = updateProgressType;
        }
    }
}
