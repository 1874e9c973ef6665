/*
 * Creates engine timers behind the IGameTimer interface, either one-shot or repeating. The span
 * becomes the millisecond value for both the first and later intervals. Overloads without a pulse
 * use the game's frame pulse, and timers come back stopped because the wrapper stops them on
 * creation.
 */
using System;
using Monosyne;
using static Monosyne.GameTimer;

namespace BB.Features.Utils
{
    public class GameTimerFactory : IGameTimerFactory
    {
        private readonly Game _game;
        
        public GameTimerFactory(Game game)
        {
            _game = game;
        }

        public IGameTimer Create(TimeSpan span)
        {
            return Create(span, _game.FramePulse);
        }

        public IGameTimer Create(TimeSpan span, IFramePulse framePulse)
        {
            return Create(span, framePulse, TimerMode.Default);
        }
        
        public IGameTimer CreateRepeatable(TimeSpan span)
        {
            return CreateRepeatable(span, _game.FramePulse);
        }
        
        public IGameTimer CreateRepeatable(TimeSpan span, IFramePulse framePulse)
        {
            return Create(span, framePulse, TimerMode.Repeatable);
        }

        private static IGameTimer Create(TimeSpan span, IFramePulse framePulse, TimerMode mode)
        {
            // Float milliseconds; for example, 1.5 s becomes 1500.
            var interval = (float)span.TotalMilliseconds;
            return new GameTimerWrapper(interval, interval, framePulse, mode);
        }
    }
}
