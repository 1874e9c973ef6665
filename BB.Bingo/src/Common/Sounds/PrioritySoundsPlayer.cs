/*
 * Keeps sound scenes in a SortedList keyed by priority and ordered by DescendedIntComparer. A play
 * request tries the containers in that order and stops at the first container that owns the id.
 * Stop, volume, pause and resume go to every container. Game pause and resume events are
 * subscribed in the constructor and unsubscribed in Dispose, and play requests fail while the game
 * is paused. Fades are interpolation actions that apply a new volume on each value change.
 */
using BB.Assets;
using BB.Bingo.Common.Comparers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Sounds
{
    public class PrioritySoundsPlayer : IPrioritySoundsPlayer, IBingoSoundPlayer
    {
        private readonly Game _game;
        private readonly ContainerNode _rootScene;
        /// <summary>
        /// The keys are priorities, so each priority holds exactly one scene; adding a second scene
        /// at the same priority throws.
        /// </summary>
        private readonly SortedList<int, SoundsContainer> _soundsContainers;

        public PrioritySoundsPlayer(Game game, ContainerNode rootScene)
        {
            _game = game;
            _rootScene = rootScene;
            _soundsContainers = new SortedList<int, SoundsContainer>(new DescendedIntComparer());

            game.Paused += OnGamePaused;
            game.Resumed += OnGameResumed;
        }

        public void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            // The returned task can be dropped because TryPlaySoundAsync always returns an already
            // completed task.
            TryPlaySoundAsync(id, isLooping, isPlayPriority, isMultiplePlay);
        }

        public Task<bool> TryPlaySoundAsync(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            // While the game is paused, no container is asked and the result is false.
            if (_game.GameState != GameState.Paused)
            {
                foreach (var soundsContainer in _soundsContainers.Values)
                {
                    // A container also returns true when it ignored the request because the sound
                    // was already playing, so lower-priority containers are not tried in that case
                    // either.
                    if (soundsContainer.PlaySound(id, isLooping, isPlayPriority, isMultiplePlay))
                    {
                        return Task.FromResult(true);
                    }
                }
            }

            return Task.FromResult(false);
        }

        public void StopSound(string id)
        {
            _soundsContainers.Values.ForEach(container => container.StopSound(id));
        }

        public void SetVolume(string id, float volume)
        {
            // Every container that holds the id gets the new volume, not only the first one in
            // priority order.
            _soundsContainers.Values.ForEach(container => container.SetVolume(id, volume));
        }

        public Task FadeSoundAsync(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            return CreateFadeSoundAction(id, startVolume, endVolume, durationMs).StartActionAsync(framePulse);
        }

        public void FadeSound(string id, float startVolume, float endVolume, float durationMs, IFramePulse framePulse)
        {
            CreateFadeSoundAction(id, startVolume, endVolume, durationMs).StartAction(framePulse);
        }

        public void Dispose()
        {
            _game.Paused -= OnGamePaused;
            _game.Resumed -= OnGameResumed;
            // Unlike UnloadSoundsScenes, this also detaches from the game events, so the player
            // cannot react to pause or resume afterwards.
            _soundsContainers.ForEach(c => c.Value.Dispose());
            _soundsContainers.Clear();
        }

        public void AddSoundsSceneByPriority(IContentView soundScene, int priority, string tag)
        {
            _soundsContainers.Add(priority, new SoundsContainer(soundScene, tag));
            // The scene is attached under the root node here; SoundsContainer.Dispose detaches it
            // again.
            _rootScene.AddChild(soundScene);
        }

        private void OnGameResumed()
        {
            ResumePlayed();
        }

        private void OnGamePaused()
        {
            PausePlayed();
        }

        public void UnloadSoundsScenes()
        {
            // Disposes and forgets all scenes but keeps the pause and resume subscriptions, so new
            // scenes can be added afterwards.
            _soundsContainers.Values.ForEach(container => container.Dispose());
            _soundsContainers.Clear();
        }

        public void ResumePlayed()
        {
            _soundsContainers.Values.ForEach(container => container.ResumePlayed());
        }

        public void PausePlayed()
        {
            _soundsContainers.Values.ForEach(container => container.PausePlayed());
        }

        private AbstractAction CreateFadeSoundAction(string id, float startVolume, float endVolume, float durationMs)
        {
            // The action interpolates from startVolume to endVolume over durationMs. For example,
            // 1 to 0 over 500 gives 0.5 at 250, and each value goes through SetVolume to every
            // container that holds the id.
            var fadeAction = new InterpolateIntervalAction<float>()
                                 .WithParameters(durationMs, startVolume, endVolume, Monosyne.Utils.MathHelper.LinearInterpolation);

            fadeAction.ValueChange += volume => SetVolume(id, volume);

            return fadeAction;
        }
    }
}
