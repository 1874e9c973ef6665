/*
 * Plays big-win sounds by sending each call to several custom sound players, one for each path
 * returned by the path resolver. Every method passes the same sound id and arguments to all of
 * these players, so a sound is found in whichever bundle holds it. Muting room music is handled
 * separately by the room sounds player. Dispose releases the custom players only.
 */
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Sounds;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Utils;

namespace BB.Bingo.RoomModules.BigWin.Common
{
    internal class BigWinSoundPlayer : IBigWinSoundPlayer
    {
        /// <summary>
        /// Target volume used when muting the room's background music.
        /// </summary>
        private const float MusicVolumeDisabled = 0f;
        
        private readonly IReadOnlyList<ICustomBingoSoundPlayer> _customSoundPlayers;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        
        public BigWinSoundPlayer(
            Func<string, ICustomBingoSoundPlayer> soundPlayerFactory,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IBigWinPathResolver bigWinPathResolver)
        {
            var soundPaths = bigWinPathResolver.ResolveSoundPaths();
            // Builds one player per sound path through the factory, in the resolver's order.
            _customSoundPlayers = soundPaths.Select(soundPlayerFactory).ToArray(soundPaths.Count);
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
        }

        /// <summary>
        /// Starts the play on every player at once and returns true if at least one player reports
        /// success. If any task faults, awaiting WhenAll rethrows and no result is returned.
        /// </summary>
        public async Task<bool> TryPlaySoundAsync(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            var tasks = _customSoundPlayers
                .Select(p => p.TryPlaySoundAsync(id, isLooping, isPlayPriority, isMultiplePlay))
                .ToArray(_customSoundPlayers.Count);
            
            await Task.WhenAll(tasks);
            // Reading Result does not block here, because WhenAll has already completed every
            // task.
            return tasks.Any(task => task.Result);
        }

        public void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            _customSoundPlayers.ForEach(p => p.PlaySound(id, isLooping, isPlayPriority, isMultiplePlay));
        }

        public void StopSound(string id)
        {
            _customSoundPlayers.ForEach(p => p.StopSound(id));
        }

        public void FadeSound(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            _customSoundPlayers.ForEach(p => p.FadeSound(id, startVolume, endVolume, durationMs, framePulse));
        }

        public Task FadeSoundAsync(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            // Select is lazy; Task.WhenAll enumerates it once, and that is when each player's fade
            // starts.
            var tasks = _customSoundPlayers.Select(p => p.FadeSoundAsync(id, startVolume, endVolume, durationMs, framePulse));
            
            return Task.WhenAll(tasks);
        }

        public void SetVolume(string id, float volume)
        {
            _customSoundPlayers.ForEach(p => p.SetVolume(id, volume));
        }

        public IDisposable MuteRoomMusic(IFramePulse framePulse)
        {
            // Fades room background music from 1 down to MusicVolumeDisabled with a duration of
            // 500. The returned handle is passed straight back to the caller, who keeps it.
            return _bingoRoomSoundsPlayer.FadeRoomBackMusicModal(1f, MusicVolumeDisabled, 500, framePulse);
        }

        public void Dispose()
        {
            // The room sounds player is injected rather than created here, so it is not disposed.
            _customSoundPlayers.ForEach(x => x.Dispose());
        }
    }
}
