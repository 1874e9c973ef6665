/*
 * Builds the action that fills the poison progress bar by a reward's challenge progress points,
 * wrapping around each time the points overflow the bar's maximum. The fill sound starts once,
 * alongside the bar animation. Each full wrap animates to the maximum, pauses, resets to zero and
 * pauses again, and then the remainder is animated.
 */
using System.Collections.Generic;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal class ProgressBarAnimator : IProgressBarAnimator
    {
        private const string ProgressBarFillSoundId = "sound_bar_increases";

        private const int Duration = 400;

        /// <summary>
        /// Pause in milliseconds before and after each reset to zero on overflow.
        /// </summary>
        private const int Delay = 300;

        private readonly IDiceMetaMiniGameView _minigameView;

        private readonly IDiceMetaSoundPlayer _soundPlayer;

        public ProgressBarAnimator(IDiceMetaMiniGameView minigameView, IDiceMetaSoundPlayer soundPlayer)
        {
            _minigameView = minigameView;
            _soundPlayer = soundPlayer;
        }

        /// <summary>
        /// The component's own fill animation is triggered first, then the numeric bar animation is
        /// played.
        /// </summary>
        public AbstractAction GetIncreaseAction(RewardModel reward)
            => new Sequence(
                new FuncAction(() => { _minigameView.PoisonProgressComponent.AnimateFill(); }, true),
                GetProgressBarFillAction(_minigameView.PoisonProgressComponent.ProgressBar, reward));

        private AbstractAction GetProgressBarFillAction(ProgressBarNode progressBar, RewardModel reward)
        {
            float max = progressBar.Numeric.Max;
            // Taken from the bar's value when the action is built, not when it runs, so the whole
            // plan rests on the value at this moment.
            float amount = progressBar.Numeric.Value + reward.Options.DiceMetaChallengeProgressPoints.Value;

            if (amount >= max)
            {
                var actions = new List<AbstractAction>();
                // Example with max 100, value 70 and 150 points: amount 220 makes two wraps (220,
                // 120, then 20 left) and a final animation to 20. With exactly 200 the loop ends
                // at 0 and no final step is added.
                while (amount >= max)
                {
                    // Given a factory rather than a built action, so the animation is created when
                    // this step is reached, after any earlier reset.
                    actions.Add(new LazyAction(
                        () => new AnimateProgressBarValueAction(progressBar,
                            progressBar.Numeric.Max,
                            Duration,
                            MathHelper.LinearFloatInterpolationDelegate)));
                    actions.Add(new EmptyIntervalAction(Delay));
                    actions.Add(new FuncAction(() => { progressBar.Numeric.Value = 0; }, true));
                    actions.Add(new EmptyIntervalAction(Delay));
                    amount -= max;
                }

                if (amount > 0)
                {
                    actions.Add(new LazyAction(
                        () => new AnimateProgressBarValueAction(progressBar,
                            amount,
                            Duration,
                            MathHelper.LinearFloatInterpolationDelegate)));
                }

                return new Parallel(
                    new FuncAction(() => { _soundPlayer.PlaySound(ProgressBarFillSoundId); }, true),
                    new Sequence(actions));
            }
            else
            {
                return new Parallel(
                    new FuncAction(() => { _soundPlayer.PlaySound(ProgressBarFillSoundId); }, true),
                    new AnimateProgressBarValueAction(progressBar,
                        amount,
                        Duration,
                        MathHelper.LinearFloatInterpolationDelegate));
            }
        }
    }
}
