/*
 * Holds the trigger threshold and impressions limit. The feature counts as available only when the
 * threshold is positive, and the shared NotAvailable instance uses -1 for both values.
 */
namespace BB.Slots.Features.FreeSpinsForever.Common.Model
{
    public class FreeSpinsForeverModel
    {
        public static readonly FreeSpinsForeverModel NotAvailable = new FreeSpinsForeverModel(-1, -1);
        public readonly int ImpressionsLimit;
        public readonly int TriggerThreshold;

        /// <summary>
        /// The constructor takes the threshold first and the limit second, the reverse of the field
        /// order above.
        /// </summary>
        public FreeSpinsForeverModel(int triggerThreshold, int impressionsLimit)
        {
            TriggerThreshold = triggerThreshold;
            ImpressionsLimit = impressionsLimit;
        }

        public bool IsAvailable => TriggerThreshold > 0;
    }
}
