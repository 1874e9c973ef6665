/*
 * Plays Pirate sounds by sending every call to one sound player per sound path. The players are
 * created in the constructor from the path resolver's list, main bundle first, then minigame
 * bundle. Each call passes the same sound id and options to all of them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Sounds;
using BB.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.Pirate.Common
{
    internal class PirateSoundPlayer : IPirateSoundPlayer
    {
        private readonly ICustomBingoSoundPlayer[] _soundPlayers;

        public PirateSoundPlayer(IPiratePathResolver piratePathResolver,
            Func<string, ICustomBingoSoundPlayer> soundPlayerFactory)
        {
            var pathes = piratePathResolver.GetSoundsPaths();

            // The factory is called once per path, in path order, so player order follows
            // GetSoundsPaths.
            _soundPlayers = pathes
                .Select(soundPlayerFactory)
                .ToArray(pathes.Length);
        }

        public async Task<bool> TryPlaySoundAsync(string id, bool isLooping = false, bool isPlayPriority = false,
            bool isMultiplePlay = false)
        {
            var tasks = _soundPlayers
                .Select(p => p.TryPlaySoundAsync(id, isLooping, isPlayPriority, isMultiplePlay))
                .ToArray(_soundPlayers.Length);

            // All players start before any is awaited, so the attempts run at the same time; if
            // one task faults, this await rethrows and no result is returned.
            await Task.WhenAll(tasks);

            // Succeeds if at least one player played the sound: false from the main bundle and
            // true from the minigame bundle gives true.
            return tasks.Any(task => task.Result);
        }

        public void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false,
            bool isMultiplePlay = false)
        {
            _soundPlayers
                .ForEach(p => p.PlaySound(id, isLooping, isPlayPriority, isMultiplePlay));
        }

        public void StopSound(string id)
        {
            _soundPlayers
                .ForEach(p => p.StopSound(id));
        }

        public void FadeSound(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            _soundPlayers
                .ForEach(p => p.FadeSound(id, startVolume, endVolume, durationMs, framePulse));
        }

        public Task FadeSoundAsync(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            // The returned task completes only once every player's fade has completed.
            return Task.WhenAll(_soundPlayers
                .Select(p => p.FadeSoundAsync(id, startVolume, endVolume, durationMs, framePulse)));
        }

        public void SetVolume(string id, float volume)
        {
            _soundPlayers
                .ForEach(p => p.SetVolume(id, volume));
        }

        public void Dispose()
        {
        }
    }
}
