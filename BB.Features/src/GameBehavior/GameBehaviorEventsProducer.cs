/*
 * Turns a game pause into a SafeCloseRequested event, but only when the dynamic setting enables
 * it. The subscription is made once in the constructor, and Dispose removes the pause handler.
 */
using System;
using Monosyne;

namespace BB.Features.GameBehavior
{
    public class GameBehaviorEventsProducer : IGameBehaviorEventsProducer
    {
        private readonly Game _game;

        public event Action SafeCloseRequested = () => { };

        public GameBehaviorEventsProducer(GameBehaviorSettings gameBehaviorSettings, Game game)
        {
            _game = game;

            if (gameBehaviorSettings.GamePauseSafeBehaviorEnabled)
            {
                _game.Paused += OnAppPaused;
            }
        }

        public void Dispose()
        {
            _game.Paused -= OnAppPaused;
        }

        private void OnAppPaused()
        {
            SafeCloseRequested();
        }
    }
}
