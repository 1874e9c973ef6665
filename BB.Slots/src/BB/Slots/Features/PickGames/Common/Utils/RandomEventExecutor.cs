/*
 * When an event arrives, moves each control found under the random_states id to a random state
 * named random_state_N. It then hands the longest of the chosen states' durations to Accept.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using System.Linq;

namespace BB.Slots.Features.PickGames.Common.Utils
{
    /// <summary>
    /// Moves each random-state control to a randomly chosen state.
    /// </summary>
    internal class RandomEventExecutor : AbstractEventExecutor
    {
        private const string RandomStatesNodeId = "random_states";
        private const string RandomStateTemplate = "random_state_{0}";
        private readonly IControlComponentHolder[] _controls;

        public RandomEventExecutor(ContainerNode target) : base(target)
        {
            // Controls are collected once, at construction, from the target node.
            _controls = Target.FindAllById<IControlComponentHolder>(RandomStatesNodeId).ToArray();
        }

        protected override void HandleEvent(ControlEvent e)
        {
            int maxDuration = 0;
            foreach (var control in _controls)
            {
                int xCount = 0;
                // Counts consecutive states from random_state_0 up to the first missing one. For
                // example, states 0, 1 and 2 with no 3 give xCount 3.
                for (int i = 0; ; i++)
                {
                    var stateToFind = string.Format(RandomStateTemplate, i);
                    if (control.StateMachine.FindStateById(stateToFind) == null)
                    {
                        xCount = i;
                        break;
                    }
                }

                // The upper bound of Random.Next is exclusive, so xCount 3 chooses among
                // random_state_0 to random_state_2.
                var stateId = string.Format(RandomStateTemplate, Target.Game.Random.Next(0, xCount));
                control.ToState(stateId);
                // The cast to int drops any fractional part of the state duration.
                var duration = (int)control.FindStateDuration(stateId);
                if (duration > maxDuration)
                {
                    maxDuration = duration;
                }
            }

            // maxDuration stays 0 when there are no controls.
            Accept(maxDuration);
        }
    }
}
