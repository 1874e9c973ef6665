/*
 * Readonly model of one round of retention updates. It holds milestone progress, fish tank
 * progress, a daily fact and two flags. The Has properties let callers test for each optional part
 * without null checks of their own.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Models
{
    internal class RetentionUpdatesModel
    {
        public readonly MilestonesProgressModel MilestonesProgress;
        public readonly FishTankProgressModel FishTankProgress;
        public readonly FactModel DailyFact;
        public readonly bool HalfProgressEncouragement;
        public readonly bool ShowTutorial;
        
        public RetentionUpdatesModel(MilestonesProgressModel milestonesProgress,
                                     FishTankProgressModel fishTankProgress,
                                     FactModel dailyFact,
                                     bool halfProgressEncouragement,
                                     bool showTutorial)
        {
            MilestonesProgress = milestonesProgress;
            FishTankProgress = fishTankProgress;
            DailyFact = dailyFact;
            HalfProgressEncouragement = halfProgressEncouragement;
            ShowTutorial = showTutorial;
        }

        /// <summary>
        /// HasMilestonesProgress and HasFishTankProgress only test for null.
        /// </summary>
        public bool HasMilestonesProgress => MilestonesProgress != null;
        public bool HasFishTankProgress => FishTankProgress != null;
        /// <summary>
        /// A fact counts only with visible text: a null DailyFact, null Text or Text of "  " all
        /// give false, while "Hi" gives true.
        /// </summary>
        public bool HasDailyFact => !string.IsNullOrWhiteSpace(DailyFact?.Text);
    }
}
