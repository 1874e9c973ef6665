/*
 * Wraps a PrioritySoundsPlayer built on the room layout's content and fills it from a city's
 * downloaded sound pack. Every play, stop, fade and pause call is passed on to that player by
 * sound id. The modal methods return handles that undo their change when disposed.
 */
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Layout;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using Core.Utils;
using Monosyne;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Room.Common.Sounds
{
    /// <summary>
    /// Plays the room sounds from the city bundle's sound pack (city_{id}/sounds.object); the back
    /// music is the looping sound "room_back_music" and a ball call is the sound "ball_{number}".
    /// </summary>
    internal class BingoRoomSoundsPlayer : IBingoRoomSoundsPlayer
    {
        private const string SoundsPathTemplate = "city_{0}/sounds.object";
        private const string BackMusicId = "room_back_music";
        private const string BallSoundIdTemplate = "ball_{0}";

        private readonly PrioritySoundsPlayer _player;
        private readonly ICreateResourceCommand _createResourceCommand;

        public BingoRoomSoundsPlayer(Game game, IBingoRoomLayoutView layoutView, ICreateResourceCommand createResourceCommand)
        {
            _player = new PrioritySoundsPlayer(game, layoutView.Content);
            _createResourceCommand = createResourceCommand;
        }

        public async Task LoadSoundsAsync(int cityId, CancellationToken token)
        {
            // Old sounds are unloaded before the download, so a cancelled or failed load leaves no
            // pack loaded. Example: cityId 7 gives "city_7/sounds.object", which is added at
            // priority 0 under that path.
            _player.UnloadSoundsScenes();
            var path = string.Format(SoundsPathTemplate, cityId);
            var result = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(path, DownloadSettings.Default, token);
            if (result.IsCompleted) _player.AddSoundsSceneByPriority(result.Result, 0, path);
        }

        public void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            _player.PlaySound(id, isLooping, isPlayPriority, isMultiplePlay);
        }

        public void PlayBingoBallSound(int number)
        {
            // Multiple play lets quick ball calls overlap. Example: number 12 plays "ball_12".
            _player.PlaySound(string.Format(BallSoundIdTemplate, number), isMultiplePlay: true);
        }

        public void StartRoomBackMusic()
        {
            _player.PlaySound(BackMusicId, isLooping: true);
        }

        public void StopRoomBackMusic()
        {
            _player.StopSound(BackMusicId);
        }

        public IDisposable StopRoomBackMusicModal()
        {
            StopRoomBackMusic();
            // Disposing the handle restarts the looping music, whether or not it was playing
            // before the stop.
            return new Disposable(StartRoomBackMusic);
        }

        public void FadeRoomBackMusic(float startVolume, float endVolume, int durationMs, IFramePulse framePulse)
        {
            _player.FadeSound(BackMusicId, startVolume, endVolume, durationMs, framePulse);
        }

        public IDisposable FadeRoomBackMusicModal(float startVolume, float endVolume, int durationMs, IFramePulse framePulse)
        {
            FadeRoomBackMusic(startVolume, endVolume, durationMs, framePulse);
            // Disposing fades back with the two volumes swapped over the same duration. Example: 1
            // to 0.3 in 500 ms, then 0.3 back to 1 in 500 ms.
            return new Disposable(() => FadeRoomBackMusic(endVolume, startVolume, durationMs, framePulse));
        }

        public void Pause()
        {
            _player.PausePlayed();
        }

        public void Resume()
        {
            _player.ResumePlayed();
        }

        public void Dispose()
        {
            _player.Dispose();
        }
    }
}
