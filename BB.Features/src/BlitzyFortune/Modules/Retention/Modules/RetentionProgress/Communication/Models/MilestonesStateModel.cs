/*
 * Holds the converted milestone step and rescue count.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models
{
    internal class MilestonesStateModel
    {
        public readonly int CurrentStep;
        public readonly int ProgressRescueCount;

        /// <summary>
        /// rescueWheelsCount from the DTO arrives here as progressRescueCount.
        /// </summary>
        public MilestonesStateModel(int currentStep, int progressRescueCount)
        {
            CurrentStep = currentStep;
            ProgressRescueCount = progressRescueCount;
        }
    }
}
