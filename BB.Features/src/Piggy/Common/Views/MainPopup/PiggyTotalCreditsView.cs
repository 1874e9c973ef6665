/*
 * Shows the piggy's total credits and animates changes to them. Each state name is built from a
 * template filled with "maxed_out" or "normal", so every state exists in two variants.
 * AnimateTotalCredits plays a start state, counts the text from the previous to the current amount
 * over the balance state's duration while that state plays, then plays the end state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using ContentViewExtensions = BB.Assets.ContentViewExtensions;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    class PiggyTotalCreditsView : ContentViewBase, IPiggyTotalCreditsView
    {
        private readonly ControlNode _control;
        private readonly AbstractTextRendererNode _text;

        public override ContainerNode Content => _control;

        public PiggyTotalCreditsView(ControlNode control)
        {
            _control = control;
            _text = control.FindById<AbstractTextRendererNode>("credits");
        }

        /// <summary>
        /// Sets the text and resting state at once, without animation.
        /// </summary>
        public void SetInitialAmount(int amount, bool isMaxedOut)
        {
            _text.SetText(amount.ToCommaSeparatedString());
            _control.ToState(GetStateName("default_{0}", isMaxedOut));
        }

        /// <summary>
        /// Returns void, so the caller continues immediately and is not told when the sequence
        /// ends.
        /// </summary>
        public async void AnimateTotalCredits(int previous, int current, bool isMaxedOut)
        {
            await _control.ToStateAsync(GetStateName("show_anim_start_{0}", isMaxedOut));

            var animator = new Animator(_control.FramePulse);
            AddOwnership(animator);
            var duration = _control.FindStateDuration(GetStateName("show_anim_balance_{0}", isMaxedOut));
            // The counter starts before awaiting the balance state so both run over the same
            // duration; going from 100 to 400, the text steps through whole values up to 400.
            animator.LinearDiscreteInterpolation(duration, previous, current, i => _text.SetText(i.ToCommaSeparatedString()));
            animator.Start();

            await _control.ToStateAsync(GetStateName("show_anim_balance_{0}", isMaxedOut));

            await _control.ToStateAsync(GetStateName("show_anim_end_{0}", isMaxedOut));
        }

        private static string GetStateName(string template, bool isMaxedOut)
        {
            // Template "default_{0}" with isMaxedOut true gives "default_maxed_out"; with false it
            // gives "default_normal".
            return string.Format(template, isMaxedOut ? "maxed_out" : "normal");
        }
    }
}
