/*
 * Drives the tier button. It shows and starts the button, sets its tier type state, writes the
 * points into every matching text node, and plays unlock and swipe animations. It also runs a
 * cyclic animation that alternates "tier_type" states such as "to_name" and "to_points". The cycle
 * is a queue of states plus a GameTimer. Each switch puts the previous active state at the back,
 * dequeues the next one, enters it and arms the timer with that state's enter-action duration. The
 * timer's Elapsed event calls the switch again. Pausing stores the timer's remaining time and
 * stops it, and resuming continues from that remainder.
 */
using BB.Features.Chef.Domain.DataProviders;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Fsm;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.Popup.Main.TiersButton
{
    internal class ChefTiersButtonComponent : IChefTiersButtonComponent
    {
        private readonly IControlComponentHolder _tierTypeStates;
        private readonly IReadOnlyList<AbstractTextRendererNode> _pointsAmountTexts;
        /// <summary>
        /// Created stopped with zero duration. A remaining time (Left) of zero or less is what
        /// SetupAnimationQueue reads as no cycle step in progress.
        /// </summary>
        private readonly GameTimer _animationTimer;
        /// <summary>
        /// Holds the states still to show in the cycle. The active state is kept out of the queue
        /// until the next switch adds it back.
        /// </summary>
        private readonly Queue<AbstractState> _statesQueue;
        private readonly AbstractButtonNode _tierButton;

        private bool _isCyclicAnimationPaused;
        /// <summary>
        /// Remaining timer time captured at pause, in milliseconds, and restored on resume.
        /// </summary>
        private double _pausedStateLeftTimeMs;
        /// <summary>
        /// State currently shown by the cycle, or null when none is tracked.
        /// </summary>
        private AbstractState _activeState;

        public event Action Clicked = () => { };

        public ChefTiersButtonComponent(ContainerNode rootNode)
        {
            var buttonContainer = rootNode.FindByIdAndVerify<AbstractNode>("tier_scaling_container");

            _tierButton = buttonContainer.FindByIdAndVerify<AbstractButtonNode>("tier_btn");
            _tierButton.Clicked += () => Clicked();
            _tierTypeStates = _tierButton.FindByIdAndVerify<IControlComponentHolder>("tier_type");
            // Every node with this id is collected, and SetCurrentPoints writes the same text into
            // each of them.
            _pointsAmountTexts = buttonContainer.FindAllById<AbstractTextRendererNode>("tf_tier_button_points");
            _animationTimer = new GameTimer(0f, _tierButton.GetFramePulse());
            _animationTimer.Stop();
            _animationTimer.Elapsed += OnAnimationTimerElapsed;
            // The capacity of 2 matches the two-state name/points cycle that
            // SetupNameAndPointsAnimation builds.
            _statesQueue = new Queue<AbstractState>(2);
        }

        public IFramePulse FramePulse => _tierButton.FramePulse;

        public void SetTier(int tierId)
        {
            SwitchTierTypeState($"type_{tierId}");
        }

        public void PauseCyclicAnimation()
        {
            if (!_isCyclicAnimationPaused)
            {
                _isCyclicAnimationPaused = true;
                _pausedStateLeftTimeMs = _animationTimer.Left;
                _animationTimer.Stop();
            }
        }

        public void ResumeCyclicAnimation()
        {
            if (_isCyclicAnimationPaused)
            {
                _isCyclicAnimationPaused = false;
                _animationTimer.Start();
                // Restarts the timer and then rewinds it to the saved remainder, so the current
                // state runs only for the time it had left.
                _animationTimer.ResetTo((float)_pausedStateLeftTimeMs);
            }
        }

        public Task ShowAsync(CancellationToken token)
        {
            return _tierButton.ToStateAsync("start", token);
        }

        public Task AnimateStartAsync(CancellationToken token)
        {
            // Only records "to_name" as active without entering it. A later
            // SetupNameAndPointsAnimation therefore queues just "to_points" and continues the
            // cycle from there.
            SetActiveTierTypeState("to_name");
            return _tierButton.ToStateAsync("show", token);
        }

        public async Task UnlockTierAsync(int tierId)
        {
            // If "name" has not completed, this goes through "to_name" and waits until "name" is
            // being entered, so the unlock animation always starts from the name state.
            if (_tierTypeStates.StateMachine.FindStateById("name").Status != StateStatus.Completed)
            {
                SwitchTierTypeState("to_name");
                await _tierTypeStates.WaitForStateAsync("name", WaitForStateCondition.Entering);
            }

            await _tierTypeStates.ToStateAsync($"unlock_tier_{tierId}");
        }

        public Task AnimateLightSwipeAsync(int order)
        {
            SwitchTierTypeState($"swipe_show_{order}");
            // The returned task finishes when "multi_anim_swipe" is being entered, not when the
            // swipe state ends.
            return _tierTypeStates.WaitForStateAsync("multi_anim_swipe", WaitForStateCondition.Entering);
        }

        public void SetupNameAndPointsAnimation()
        {
            SetupAnimationQueue("to_name", "to_points");
        }

        public void SetCurrentPoints(int points)
        {
            var pointsText = points.ToCommaSeparatedString();
            _pointsAmountTexts.ForEach(t => t.SetText(pointsText));
        }

        private void SetActiveTierTypeState(string state)
        {
            _activeState = _tierTypeStates.StateMachine.FindStateById(state);
        }

        private void SwitchTierTypeState(string state)
        {
            _tierTypeStates.ToState(state);
        }

        /// <summary>
        /// Builds the queue from stateIds, skipping the active state. Example: ids are
        /// ["to_name","to_points"] and "to_name" is active. indexOfActive is 0, firstToPush becomes
        /// 1 and statesToPush becomes 1, so the queue holds only "to_points". With no active state,
        /// both ids are queued in order. The modulo wraps the index past the end of the array.
        /// </summary>
        private void SetupAnimationQueue(params string[] stateIds)
        {
            var firstToPush = 0;
            var statesToPush = stateIds.Length;
            if (_activeState != null)
            {
                var indexOfActive = stateIds.IndexOf(_activeState.Id);
                if (indexOfActive != -1)
                {
                    firstToPush = indexOfActive + 1;
                    statesToPush--;
                }
                else
                {
                    // The active state is not in the new list, so it is dropped. SwitchToNextState
                    // then will not put a state from outside the new cycle back into the queue.
                    _activeState = null;
                }
            }

            _statesQueue.Clear();
            for (var i = 0; i < statesToPush; i++)
            {
                _statesQueue.Enqueue(_tierTypeStates.StateMachine.FindStateById(stateIds[(i + firstToPush) % stateIds.Length]));
            }

            // Switches immediately only when the cycle is not paused and no step is timing.
            // Otherwise the pending Elapsed event or ResumeCyclicAnimation picks up the new queue.
            if (!_isCyclicAnimationPaused && _animationTimer.Left <= 0)
            {
                SwitchToNextState();
            }
        }

        private void SwitchToNextState()
        {
            if (_statesQueue.Count == 0)
            {
                return;
            }

            if (_activeState != null)
            {
                // Adding the previous state at the back is what keeps the cycle going. With two
                // states it alternates for as long as the timer keeps firing.
                _statesQueue.Enqueue(_activeState);
            }

            _activeState = _statesQueue.Dequeue();
            _tierTypeStates.ToState(_activeState.Id);
            _animationTimer.Start();
            // The next switch comes after the entered state's enter-action duration. For example,
            // a 500 ms enter action gives a switch 500 ms later.
            _animationTimer.ResetTo(_activeState.EnterAction.DurationInMilliseconds);
        }

        private void OnAnimationTimerElapsed()
        {
            SwitchToNextState();
        }
    }
}
