/*
 * Immutable inputs for the progress bar controller: the popup's level pair and the bar animation
 * length.
 */
using BB.Features.LevelUp.Models;

namespace BB.Features.GradualUnlock.LevelUp
{
    class GradualUnlockProgressBarControllerParameters
    {
        public readonly LevelUpPopupLevelsModel Levels;
        /// <summary>
        /// Passed as durationMs to UpdateProgressAsync, so it is in milliseconds.
        /// </summary>
        public readonly int ProgressBarActionDuration;

        public GradualUnlockProgressBarControllerParameters(LevelUpPopupLevelsModel levels, int progressBarActionDuration)
        {
            Levels = levels;
            ProgressBarActionDuration = progressBarActionDuration;
        }
    }
}
