/*
 * Plays dice meta sounds through a swappable sounds container. It pauses or resumes the
 * container's playing sounds when the game pauses or resumes. SetSoundsContainer attaches the
 * pause and resume handlers, and Dispose detaches them.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal class DiceMetaSoundPlayer : IDiceMetaSoundPlayer, IDisposable
    {
        private readonly Game _game;
        private ISoundsContainer _soundsContainer;

        public DiceMetaSoundPlayer(Game game)
        {
            _game = game;
        }

        private bool ContainsSounds => _soundsContainer != null;

        public void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false)
        {
            // Sounds are skipped silently once the game is finalized or before any container is
            // set.
            if (_game.GameState != Monosyne.GameState.Finalized && ContainsSounds)
            {
                _soundsContainer.PlaySound(id, isLooping, isPlayPriority, isMultiplePlay);
            }
        }

        public void StopSound(string id)
        {
            // Unlike PlaySound this has no guard, so a container must be set first.
            _soundsContainer.StopSound(id);
        }

        private void OnGameResumed()
        {
            _soundsContainer.ResumePlayed();
        }

        private void OnGamePaused()
        {
            _soundsContainer.PausePlayed();
        }

        public void SetSoundsContainer(ISoundsContainer container)
        {
            // Detaching the previous handlers first keeps each game event subscribed once when the
            // container is swapped.
            if (ContainsSounds)
            {
                ResetSoundsContainer();
            }
            _soundsContainer = container;
            _game.Paused += OnGamePaused;
            _game.Resumed += OnGameResumed;
        }

        public void Dispose()
        {
            ResetSoundsContainer();
        }

        private void ResetSoundsContainer()
        {
            _game.Paused -= OnGamePaused;
            _game.Resumed -= OnGameResumed;
            _soundsContainer = null;
        }
    }
}
