/*
 * Room sound player that loads sounds for a city id, plays effects and numbered bingo ball sounds,
 * and controls the room background music, either directly or through Modal variants.
 */
using BB.Bingo.Common.Sounds;
using BB.Features.Infra.Coordinators;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Room.Common.Sounds
{
    public interface IBingoRoomSoundsPlayer : IDisposable, IMusicPlayback
    {
        Task LoadSoundsAsync(int cityId, CancellationToken token);
        void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false);
        void PlayBingoBallSound(int number);
        void StartRoomBackMusic();
        void StopRoomBackMusic();
        /// <summary>
        /// The Modal forms return an IDisposable that the caller owns and disposes.
        /// </summary>
        IDisposable StopRoomBackMusicModal();
        void FadeRoomBackMusic(float startVolume, float endVolume, int durationMs, Monosyne.IFramePulse framePulse);
        IDisposable FadeRoomBackMusicModal(float startVolume, float endVolume, int durationMs,
            Monosyne.IFramePulse framePulse);
    }
}
