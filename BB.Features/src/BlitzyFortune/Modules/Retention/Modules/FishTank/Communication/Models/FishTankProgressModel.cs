/*
 * Holds a read-only before-and-after snapshot of tank size and fish count. The two flags compare
 * each pair so the controller can decide whether to animate a size change or collect a new fish.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models
{
    internal class FishTankProgressModel
    {
        public readonly FishTankSize PreviousFishTankSize;
        public readonly FishTankSize CurrentFishTankSize;
        public readonly int PreviousFishCount;
        public readonly int CurrentFishCount;

        public FishTankProgressModel(FishTankSize previousFishTankSize,
            FishTankSize currentFishTankSize,
            int previousFishCount,
            int currentFishCount)
        {
            PreviousFishTankSize = previousFishTankSize;
            CurrentFishTankSize = currentFishTankSize;
            PreviousFishCount = previousFishCount;
            CurrentFishCount = currentFishCount;
        }

        public bool HasFishTankSizeUpdates
            => PreviousFishTankSize != CurrentFishTankSize;

        /// <summary>
        /// For example, previous count 3 and current count 4 give true; equal counts give false
        /// even if the size changed.
        /// </summary>
        public bool HasFishCountUpdates
            => PreviousFishCount != CurrentFishCount;
    }
}
