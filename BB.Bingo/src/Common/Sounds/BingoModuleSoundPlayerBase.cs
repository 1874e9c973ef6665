/*
 * Fans every sound call out to each player in SoundPlayers, so a derived class only supplies that
 * array. The void calls run the players in array order. The async calls start all players and then
 * wait for all of them.
 */
using BB.Utils;
using Monosyne;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Sounds
{
    using JetBrains.Annotations;

    [UsedImplicitly]
    internal abstract class BingoModuleSoundPlayerBase : IBingoSoundPlayer, IDisposable
    {
        protected abstract ICustomBingoSoundPlayer[] SoundPlayers { get; }

        public async Task<bool> TryPlaySoundAsync(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            // SelectArray materializes the tasks, so each player is asked once. Awaiting WhenAll
            // before reading Result means Result never blocks. If any task faults, WhenAll
            // rethrows before the check.
            var tasks = SoundPlayers.SelectArray(p => p.TryPlaySoundAsync(id, isLooping, isPlayPriority, isMultiplePlay));
            await Task.WhenAll(tasks);
            // True if at least one player played the sound. An empty player array gives false.
            return tasks.Any(task => task.Result);
        }

        public void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            SoundPlayers.ForEach(p => p.PlaySound(id, isLooping, isPlayPriority, isMultiplePlay));
        }

        public void StopSound(string id)
        {
            SoundPlayers.ForEach(p => p.StopSound(id));
        }

        public void FadeSound(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            SoundPlayers.ForEach(p => p.FadeSound(id, startVolume, endVolume, durationMs, framePulse));
        }

        public Task FadeSoundAsync(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            // WhenAll enumerates the lazy Select once, so each player's fade starts once and the
            // returned task ends when the slowest finishes.
            return Task.WhenAll(SoundPlayers.Select(p => p.FadeSoundAsync(id, startVolume, endVolume, durationMs, framePulse)));
        }

        public void SetVolume(string id, float volume)
        {
            SoundPlayers.ForEach(p => p.SetVolume(id, volume));
        }
        
        public void Dispose()
        {
            SoundPlayers.ForEach(p => p.Dispose());
        }
    }
}
