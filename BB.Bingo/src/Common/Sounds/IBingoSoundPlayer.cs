/*
 * Contract for playing, stopping and setting the volume of sounds by string id, with looping,
 * priority and multiple-play flags that default to false. Fades are driven by a frame pulse over a
 * duration in milliseconds, and the player is IDisposable.
 */
using System;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Sounds
{
    public interface IBingoSoundPlayer : IDisposable
    {
        Task<bool> TryPlaySoundAsync(string id, bool isLooping = false, bool isPlayPriority = false,
            bool isMultiplePlay = false);
        void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false);
        void StopSound(string id);
        void FadeSound(string id, float startVolume, float endVolume, float durationMs,
            Monosyne.IFramePulse framePulse);
        Task FadeSoundAsync(string id,  float startVolume, float endVolume, float durationMs,
            Monosyne.IFramePulse framePulse);

        void SetVolume(string id, float volume);
    }
}
