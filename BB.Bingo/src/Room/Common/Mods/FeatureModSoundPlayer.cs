/*
 * Plays the sounds of one bingo modifier through a PrioritySoundsPlayer, and loads that modifier's
 * sound scenes only when the first play request arrives. IModSoundPathFinder supplies the scene
 * paths, and ICreateResourceCommand downloads each one. The player receives the scenes only when
 * every path loaded; a partial set is disposed, and the next request retries the load. Stop,
 * volume and fade calls go straight to the player without waiting for loading. Dispose cancels the
 * shared token, which ends a pending load and makes waiting play requests return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathFinders;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Logging;
using BB.Utils;
using Core;
using Monosyne;
using XLog;

namespace BB.Bingo.Room.Common.Mods
{
    /// <summary>
    /// Loads and plays modifiers sounds (special only).
    /// </summary>
    internal class FeatureModSoundPlayer : IBingoSoundPlayer
    {
        private static readonly Logger Log = XLog.LogManager.Default.GetLogger("FeatureModSoundPlayer", LogCategory.Bingo);

        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IModSoundPathFinder _soundsPathFinder;
        private readonly PrioritySoundsPlayer _player;
        /// <summary>
        /// Only Dispose cancels this source. Its token drives every load, and play requests check
        /// it after waiting, so requests made around disposal return false.
        /// </summary>
        private readonly CancellationTokenSource _disposeTokenSource;

        /// <summary>
        /// LoadModSoundsAsync reassigns this to the modifier it loads, which here is always the
        /// constructor's value. It appears in log text and in scene names.
        /// </summary>
        private BingoModifiers _mod;
        /// <summary>
        /// Becomes true only after a load in which every scene path downloaded. Once it is true,
        /// TryPlaySoundAsync no longer loads anything.
        /// </summary>
        private bool _soundsLoaded;
        /// <summary>
        /// Holds the load in progress or the last finished load, which concurrent play requests
        /// share so the scenes download once. It is reset to null after a partial load so that the
        /// next request starts a new one.
        /// </summary>
        private Task _loadingSoundsTask;

        public FeatureModSoundPlayer(BingoModifiers mod, Monosyne.Game game, IBingoRoomLayoutView layoutView,
            ICreateResourceCommand createResourceCommand, IModSoundPathFinder soundsPathFinder)
        {
            _mod = mod;
            _disposeTokenSource = new CancellationTokenSource();
            _createResourceCommand = createResourceCommand;
            _soundsPathFinder = soundsPathFinder;
            _player = new PrioritySoundsPlayer(game, layoutView.Content);
        }
        
        /// <summary>
        /// Fire-and-forget entry point. A false result is logged as a warning, and an exception is
        /// logged and then rethrown from this async void method instead of being returned to the
        /// caller.
        /// </summary>
        public async void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            try
            {
                if (!await TryPlaySoundAsync(id, isLooping, isPlayPriority, isMultiplePlay))
                {
                    Log.Warn($"{id}: Failed in {_mod}: unable to play sound");
                }
            }
            catch (Exception e)
            {
                Log.Error($"{id}: Exception in {_mod}: {e}:{e.Message}:{e.StackTrace}");
                throw;
            }
        }

        public async Task<bool> TryPlaySoundAsync(string id, bool isLooping = false, bool isPlayPriority = false,
            bool isMultiplePlay = false)
        {
            if (!_soundsLoaded)
            {
                if (_loadingSoundsTask == null)
                {
                    // Only the first request made while nothing is loaded creates the task, and
                    // later requests await that same task. For example, two plays issued back to
                    // back both wait on one download pass.
                    _loadingSoundsTask = LoadModSoundsAsync(_mod, _disposeTokenSource.Token);
                }
                await _loadingSoundsTask;
              
                // A cancelled load leaves _soundsLoaded false and the task completed, so after
                // Dispose every request ends here with false. A partial load does not cancel the
                // token, so that request still goes on to the player.
                if (_disposeTokenSource.IsCancellationRequested)
                {
                    return false;
                }
            }

            return await _player.TryPlaySoundAsync(id, isLooping, isPlayPriority, isMultiplePlay);
        }

        public void StopSound(string id) => _player.StopSound(id);

        public void SetVolume(string id, float volume) => _player.SetVolume(id, volume);

        public void FadeSound(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
            => _player.FadeSound(id, startVolume, endVolume, durationMs, framePulse);

        public Task FadeSoundAsync(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
            => _player.FadeSoundAsync(id, startVolume, endVolume, durationMs, framePulse);

        /// <summary>
        /// Cancelling first lets an in-flight load stop and dispose what it has downloaded, instead
        /// of adding scenes to a disposed player.
        /// </summary>
        public void Dispose()
        {
            _disposeTokenSource.Cancel();
            _player.Dispose();
        }

        private async Task LoadModSoundsAsync(BingoModifiers mod, CancellationToken token)
        {
            _mod = mod;
            // Asks the player to drop previously added scenes before a new download pass begins.
            _player.UnloadSoundsScenes();
            // Links the caller's token with the dispose token. Here both are the same token, so
            // only disposal cancels the load.
            var cts = CancellationTokenSource.CreateLinkedTokenSource(token, _disposeTokenSource.Token);
            OperationResult<LoadSoundsResult> result = await LoadSoundsScenesAsync(mod, cts.Token);

            // Cancellation leaves _loadingSoundsTask set. Later requests therefore await the
            // finished task and return false through the cancellation check instead of loading
            // again.
            if (result.IsCancelled)
            {
                Log.Trace($"{_mod}: Loading sounds failed");
                return;
            }

            _soundsLoaded = result.Result.AllLoaded;
            if (_soundsLoaded)
            {
                // Scenes are added in list order, and each one's index i serves as the priority
                // argument and as part of the scene name. For paths [A, B, C], the reversed load
                // gives C index 0, B index 1 and A index 2, so the path finder's first path ends
                // up with the highest index.
                result.Result.Scences.ForEach((s, i) => _player.AddSoundsSceneByPriority(s, i, $"mod{_mod}_{i}"));
                Log.Trace($"{_mod}: Finished loading sounds");
            }
            else
            {
                Log.Trace($"{_mod}: Finished loading sounds, not all sounds had been loaded");
                // A partial set is never used: every downloaded scene is disposed, and the task is
                // cleared so the next play request retries the whole set.
                foreach (var scene in result.Result.Scences)
                {
                    scene.Dispose();
                }
                _loadingSoundsTask = null;
            }
        }
        
        /// <summary>
        /// Downloads the scene paths one after another and reports which ones succeeded. If the
        /// path finder does not complete, the result is an empty list with allLoaded still true, so
        /// the caller marks sounds as loaded with no scenes.
        /// </summary>
        private async Task<OperationResult<LoadSoundsResult>> LoadSoundsScenesAsync(BingoModifiers mod, CancellationToken token)
        {
            var scenes = new List<IContentView>();
            var allLoaded = true;

            OperationResult<string[]> scenesPathsResult = _soundsPathFinder.FindSoundsScenesPaths(mod);

            if (scenesPathsResult.IsCompleted)
            {
                var scenesPaths = scenesPathsResult.Result;
                // Need to revert enumeration, so sounds with bigger priority will be loaded after sounds with less priority.
                foreach (var path in scenesPaths.Reverse())
                {
                    OperationResult<RemoteResourceContentView> sceneResource = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                        path, DownloadSettings.Default, token);
                
                    if (sceneResource.IsCompleted)
                    {
                        scenes.Add(sceneResource.Result);
                    }
                    else
                    {
                        // A failed download does not stop the loop; it only marks the set as
                        // partial.
                        allLoaded = false;
                    }
                    // Checked after each download so that the remaining paths are skipped once
                    // cancellation is requested.
                    if (token.IsCancellationRequested){ break; }
                }
            }

            // On cancellation, every scene downloaded so far is disposed and a result without a
            // value is returned.
            if (token.IsCancellationRequested)
            {
                scenes.ForEach(s => s.Dispose());
                return new OperationResult<LoadSoundsResult>();
            }

            return new OperationResult<LoadSoundsResult>(new LoadSoundsResult(scenes, allLoaded));
        }

        /// <summary>
        /// Carries the downloaded scenes in load order, together with whether every path succeeded.
        /// </summary>
        private sealed class LoadSoundsResult
        {
            public readonly IReadOnlyList<IContentView> Scences;
            public readonly bool AllLoaded;

            public LoadSoundsResult(IReadOnlyList<IContentView> scences, bool allLoaded)
            {
                Scences = scences;
                AllLoaded = allLoaded;
            }
        }

    }
}
