/*
 * Mutable pair of a display label and an integer value.
 */
namespace BB.Slots.Common.Data
{
    public class ProgressReward
    {
        public string Label;
        public int Value;
    }
}
