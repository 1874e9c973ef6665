/*
 * Plays the obstacle trail's sounds through custom sound players built from the resolved sound
 * paths, which the base class receives through SoundPlayers. Timed sounds run as Flow sequences
 * that play a sound, wait on the frame pulse, optionally fade it, and then stop it. The
 * sliding-with-fade flow returns its task, while the fill-obstacle flow is started without being
 * awaited.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Sounds;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal class ObstacleTrailSoundPlayer : BingoModuleSoundPlayerBase, IObstacleTrailSoundPlayer
    {
        private const string CharacterSlidingSoundId = "sound_character_sliding";
        private readonly ICustomBingoSoundPlayer[] _soundPlayers;

        public ObstacleTrailSoundPlayer(
            IObstacleTrailPathResolver obstacleTrailPathResolver,
            Func<string, ICustomBingoSoundPlayer> soundPlayerFactory)
        {
            var soundsPaths = obstacleTrailPathResolver.ResolveSoundsPaths();
            // The factory is called once for each resolved path, in path order.
            _soundPlayers = soundsPaths.SelectArray(soundPlayerFactory);
        }

        protected override ICustomBingoSoundPlayer[] SoundPlayers => _soundPlayers;

        /// <summary>
        /// Example: with a full duration of 2000 ms and a fade of 500 ms, the sound plays at full
        /// volume for 1500 ms, fades from 1 to 0 over 500 ms, is stopped, and then has its volume
        /// reset.
        /// </summary>
        public Task PlayCharacterSlidingSoundWithDurationAndFadeAsync(
            float fullSoundDurationMs,
            float fadeDurationMs,
            IFramePulse framePulse,
            CancellationToken token) =>
            new Flow(token, "PlayCharacterSlidingSoundFlow")
                .WithVoid(() => PlaySound(CharacterSlidingSoundId), null)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(fullSoundDurationMs - fadeDurationMs, framePulse, token),
                    null)
                .WithTask(() => FadeSoundAsync(CharacterSlidingSoundId, 1, 0, fadeDurationMs, framePulse), null)
                .WithVoid(() => StopSound(CharacterSlidingSoundId), null)
                .WithVoid(() => RestoreSoundVolume(CharacterSlidingSoundId), null)
                .Run();

        public Task PlayCharacterSlidingSoundAsync() =>
            TryPlaySoundAsync(CharacterSlidingSoundId);

        public void StopCharacterSlidingSound() =>
            StopSound(CharacterSlidingSoundId);

        public void PlayFillObstacleSound(
            int obstacleToolType,
            float soundDurationMs,
            IFramePulse framePulse,
            CancellationToken token)
        {
            // Each tool type has its own sound id, so tool type 3 gives "sound_fill_obstacle_3".
            var soundId = $"sound_fill_obstacle_{obstacleToolType}";

            // The caller returns as soon as the flow starts, and the token can cancel it part-way.
            new Flow(token, "PlayFillObstacleSoundFlow")
                .WithVoid(() => PlaySound(soundId), null)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(soundDurationMs, framePulse, token), null)
                .WithVoid(() => StopSound(soundId), null)
                .Run().AvoidUnobserved();
        }

        public void PlayTierFinishedSound() =>
            PlaySound("sound_win_final");

        public void PlayCollectingRewardsSound() =>
            PlaySound("sound_rewards_fly_final");

        /// <summary>
        /// Resets the volume to 1 after a fade has left it at 0.
        /// </summary>
        private void RestoreSoundVolume(string soundId) =>
            SetVolume(soundId, 1f);
    }
}
