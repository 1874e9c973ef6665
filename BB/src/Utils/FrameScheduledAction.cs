/*
 * Runs an action at most once per Schedule call, either on the game's next-frame pass or earlier
 * when Complete is called. _isScheduled keeps the action from running twice.
 */
using System;
using Monosyne;

namespace BB.Utils
{
    public sealed class FrameScheduledAction
    {
        private readonly Game _game;
        private readonly Action _action;

        private bool _isScheduled;

        public FrameScheduledAction(Game game, Action action)
        {
            _game = game;
            _action = action;
        }

        public void Schedule()
        {
            _game.NextFrameActionPass.Add(ExecuteIfScheduled);
            _isScheduled = true;
        }

        public void Complete()
        {
            _game.NextFrameActionPass.Remove(ExecuteIfScheduled);
            // Runs the action now if it is still pending. If it already ran on the frame pass,
            // this does nothing.
            ExecuteIfScheduled();
        }

        private void ExecuteIfScheduled()
        {
            if (_isScheduled)
            {
                _action();
                _isScheduled = false;
            }
        }
    }
}
