/*
 * Holds the converted milestone progress, with derived flags that compare the current step against
 * the previous one.
 */
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models
{
    internal class MilestonesProgressModel
    {
        public readonly int PreviousStep;
        public readonly int CurrentStep;
        public readonly bool ProgressRescueMustBeUsed;
        public readonly bool ProgressRescueReceived;
        public readonly RewardModel[] MilestoneRewards;

        public MilestonesProgressModel(int previousStep, int currentStep, bool progressRescueMustBeUsed, bool progressRescueReceived, 
            RewardModel[] milestoneRewards)
        {
            PreviousStep = previousStep;
            CurrentStep = currentStep;
            ProgressRescueMustBeUsed = progressRescueMustBeUsed;
            ProgressRescueReceived = progressRescueReceived;
            MilestoneRewards = milestoneRewards;
        }

        /// <summary>
        /// Reports false for a null array as well as an empty one.
        /// </summary>
        public bool HasMilestoneRewards => !MilestoneRewards.IsNullOrEmpty();
        /// <summary>
        /// Strict comparison, so an unchanged step is not a fallback. With previous 3 and current
        /// 1, the result is true.
        /// </summary>
        public bool FallbackHappened => CurrentStep < PreviousStep;
        /// <summary>
        /// Includes the equal case, unlike FallbackHappened. With previous 3 and current 3,
        /// ProgressLost is true while FallbackHappened is false.
        /// </summary>
        public bool ProgressLost => CurrentStep <= PreviousStep;
    }
}
