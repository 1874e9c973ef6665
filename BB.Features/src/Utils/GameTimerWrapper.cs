/*
 * Adapts the engine GameTimer to IGameTimer, forwarding Elapsed subscriptions and start, stop and
 * reset calls directly.
 */
using System;
using Monosyne;

namespace BB.Features.Utils
{
    internal class GameTimerWrapper : IGameTimer
    {
        private readonly GameTimer _gameTimer;

        public event Action Elapsed
        {
            add => _gameTimer.Elapsed += value;
            remove => _gameTimer.Elapsed -= value;
        }

        public GameTimerWrapper(float firstInterval, float otherIntervals, IFramePulse framePulse, GameTimer.TimerMode mode)
        {
            _gameTimer = new GameTimer(firstInterval, otherIntervals, framePulse, mode);
            // Stopped at construction so the timer runs only after Start.
            _gameTimer.Stop();
        }

        public void Start()
        {
            _gameTimer.Start();
        }

        public void Stop()
        {
            _gameTimer.Stop();
        }

        public void Reset()
        {
            _gameTimer.Reset();
        }

        public void Restart()
        {
            _gameTimer.Stop();
            _gameTimer.Start();
        }
    }
}
