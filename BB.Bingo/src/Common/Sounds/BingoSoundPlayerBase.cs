/*
 * Loads sounds lazily on the first play request, then hands playback, volume and fades to a
 * PrioritySoundsPlayer attached to the layout view's content. Subclasses supply LoadSoundsAsync
 * and register the scenes they load through AddSoundsSceneByPriority. Callers that arrive while a
 * load is running await the same loading task. A cancellation token, cancelled in Dispose, lets
 * subclasses abort loading and stops playback when a load finishes after disposal.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Logging;
using Monosyne;
using System;
using System.Threading;
using System.Threading.Tasks;
using XLog;

namespace BB.Bingo.Common.Sounds
{
    internal abstract class BingoSoundPlayerBase : IBingoSoundPlayer
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BingoSoundPlayerBase), LogCategory.Bingo);

        private readonly PrioritySoundsPlayer _player;
        private readonly CancellationTokenSource _disposeTokenSource;

        /// <summary>
        /// Stays false after a failed load, so the next play request tries to load again.
        /// </summary>
        private bool _soundsLoaded;
        private Task<bool> _loadingSoundsTask;

        protected BingoSoundPlayerBase(
            Game game, IBingoRoomLayoutView layoutView)
        {
            _disposeTokenSource = new CancellationTokenSource();

            _player = new PrioritySoundsPlayer(game, layoutView.Content);
        }

        protected CancellationToken DisposeToken => _disposeTokenSource.Token;

        public async Task<bool> TryPlaySoundAsync(
            string id,
            bool isLooping = false,
            bool isPlayPriority = false,
            bool isMultiplePlay = false)
        {
            if (!_soundsLoaded)
            {
                if (_loadingSoundsTask == null)
                {
                    // Existing scenes are disposed before every load attempt. Without this, a
                    // retry would add the same priority twice, and SortedList.Add throws on a
                    // duplicate key.
                    _player.UnloadSoundsScenes();

                    // The task is stored before it is awaited so that concurrent callers reach the
                    // branch below and share it instead of starting a second load.
                    _loadingSoundsTask = LoadSoundsAsync();
                }

                try
                {
                    _soundsLoaded = await _loadingSoundsTask;
                }
                finally
                {
                    // Clearing the task in finally, even when loading throws, lets a later call
                    // start a fresh attempt. Callers already awaiting keep their own reference to
                    // the finished task.
                    _loadingSoundsTask = null;
                }

                // After Dispose the inner player has been disposed, so playback is skipped and
                // false is returned.
                if (DisposeToken.IsCancellationRequested)
                {
                    return false;
                }
            }

            return await _player.TryPlaySoundAsync(
                id,
                isLooping,
                isPlayPriority,
                isMultiplePlay);
        }

        /// <summary>
        /// Fire-and-forget wrapper: a false result is logged as a warning. An exception is logged
        /// and rethrown; because the method is async void, it surfaces on the synchronization
        /// context rather than to the caller.
        /// </summary>
        public async void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            try
            {
                bool success = await TryPlaySoundAsync(
                    id,
                    isLooping,
                    isPlayPriority,
                    isMultiplePlay);
                if (!success)
                {
                    Log.Warn(id + ": Unable to play sound");
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(String.Format("{0}: Exception: {1}:{2}:{3}", id, ex, ex.Message, ex.StackTrace));
                throw;
            }
        }

        public void StopSound(string id)
        {
            _player.StopSound(id);
        }

        public void SetVolume(string id, float volume)
        {
            _player.SetVolume(id, volume);
        }

        public void FadeSound(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            _player.FadeSound(id, startVolume, endVolume, durationMs, framePulse);
        }

        public Task FadeSoundAsync(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            return _player.FadeSoundAsync(id, startVolume, endVolume, durationMs, framePulse);
        }

        public void Dispose()
        {
            // The token is cancelled first so that any load still in flight is signalled before
            // the inner player releases its scenes.
            _disposeTokenSource.Cancel();
            _player.Dispose();
        }

        protected abstract Task<bool> LoadSoundsAsync();

        protected void AddSoundsSceneByPriority(IContentView soundScene, int orderIndex, string tag)
        {
            _player.AddSoundsSceneByPriority(soundScene, orderIndex, tag);
        }
    }
}
