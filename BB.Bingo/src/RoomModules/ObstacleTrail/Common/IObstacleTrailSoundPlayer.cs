/*
 * Plays obstacle trail sounds: the character sliding sound, either for a set length with a fade or
 * started and stopped on request, plus sounds for filling an obstacle, finishing a tier and
 * collecting rewards.
 */
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal interface IObstacleTrailSoundPlayer
    {
        Task PlayCharacterSlidingSoundWithDurationAndFadeAsync(
            float fullSoundDurationMs,
            float fadeDurationMs,
            IFramePulse framePulse,
            CancellationToken token);

        Task PlayCharacterSlidingSoundAsync();
        void StopCharacterSlidingSound();
        /// <summary>
        /// Returns void although it takes a duration, frame pulse and token, so callers cannot
        /// await this sound.
        /// </summary>
        void PlayFillObstacleSound(int obstacleToolType, float soundDurationMs, IFramePulse framePulse, CancellationToken token);
        void PlayTierFinishedSound();
        void PlayCollectingRewardsSound();
    }
}
