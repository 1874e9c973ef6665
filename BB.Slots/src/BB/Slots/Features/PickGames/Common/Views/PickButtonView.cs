/*
 * Wraps a ButtonNode so pick logic sees its clicks and a tracked PickButtonState. Every visual
 * change goes through ChangeStateAsync. It sets Disabled, records State and switches the node to a
 * named state. It returns a task that finishes after that state's enter animation, or at once if
 * there is none. Clicks reach Clicked only between Enable, which subscribes, and Disable or
 * Dispose, which unsubscribe.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal class PickButtonView : IPickButtonView, IDisposable
    {
        /// <summary>
        /// Starts with an empty handler so Invoke never needs a null check.
        /// </summary>
        public event Action<IPickButtonView> Clicked = _ => { };

        public PickButtonView(ButtonNode button)
        {
            Button = button;
        }

        public ButtonNode Button { get; }

        public PickButtonState State { get; private set; }

        /// <summary>
        /// Runs as async void, so callers cannot await the "up" transition. The button is left
        /// clickable because disable is false.
        /// </summary>
        public async void Enable()
        {
            Button.Clicked += ButtonOnClicked;
            await ChangeStateAsync("up", PickButtonState.Enabled, false);
        }

        public async void Disable(bool unsubscribeOnly)
        {
            Button.Clicked -= ButtonOnClicked;

            // With unsubscribeOnly the button is disabled and marked Disabled at once, without
            // playing the "dis" state.
            if (unsubscribeOnly)
            {
                State = PickButtonState.Disabled;
                Button.Disabled = true;
            }
            else
            {
                await ChangeStateAsync("dis", PickButtonState.Disabled, true);
            }
        }

        public async void Static()
        {
            await ChangeStateAsync("pick_static", PickButtonState.Static);
        }

        public Task PickAsync()
        {
            return ChangeStateAsync("pick", PickButtonState.Picked);
        }

        public Task DimAsync()
        {
            return ChangeStateAsync("dim", PickButtonState.Dimmed);
        }

        /// <summary>
        /// Because disable defaults to true, Static, PickAsync and DimAsync all leave the button
        /// unclickable.
        /// </summary>
        protected Task ChangeStateAsync(string stateName, PickButtonState state, bool disable = true)
        {
            Button.Disabled = disable;
            State = state;

            Button.ToState(stateName);
            var s = ((AbstractState) Button.StateMachine).FindStateById(stateName);
            // A missing EnterAction counts as zero, so the task completes immediately. Only a
            // positive duration waits, using FindStateDuration on the button's frame pulse.
            int duration = (int)(s.EnterAction?.DurationInMilliseconds ?? 0);
            return duration > 0 
                ? GameTimer.Wait(Button.FindStateDuration(stateName), Button.FramePulse) 
                : TaskUtils.CompletedTask;
        }

        private void ButtonOnClicked()
        {
            Clicked.Invoke(this);
        }

        public void Dispose()
        {
            Button.Clicked -= ButtonOnClicked;
        }
    }
}
