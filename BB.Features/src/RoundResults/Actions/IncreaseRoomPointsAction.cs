/*
 * Animates room points added toward city progress. The amount is capped at the points still
 * needed, then the bar and a percent label tween in parallel over a duration taken from the
 * amount, and an enlarge blink plays last. The constructor builds this sequence; Begin starts it
 * and Update steps it with the time since the last update.
 */
namespace BB.Features.RoundResults.Actions
{
    using System;
    using System.Collections.Generic;
    using BB.Features.City.Models;
    using BB.Features.RoundResults.View.Components;
    using BB.MonosyneExt.Actions;
    using Monosyne.Actions;
    using Monosyne.Actions.Interval;
    using Monosyne.Utils;

    public class IncreaseRoomPointsAction : AbstractAction
    {
        private readonly AbstractIntervalAction _animation;
        private readonly IRoomPointsViewComponent _component;
        private readonly int _durationMs;

        public IncreaseRoomPointsAction(long amount, CityProgressModel progress, IRoomPointsViewComponent component)
        {
            _component = component;
            // The duration comes from the uncapped amount, because CreateAnimation caps it only
            // later. It must be set first, since both tween builders read _durationMs.
            _durationMs = RoundResultComponentsUtils.CalculateActionDuration(amount);
            _animation = CreateAnimation(amount, progress);
        }

        public override void Begin()
        {
            base.Begin();
            _animation.Begin();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            return _animation.Step(lastupdatetime);
        }

        private AnimateTextLabelIntValueAction MakeTextAnimation(CityProgressModel currentProgress, long amount)
        {
            // Both ends are capped at 100%, so points beyond the level still read as 100% on the
            // label.
            var fromPercent = (int)(Math.Min(currentProgress.Points / currentProgress.PointsToLevel, 1) * 100);
            var toPercent = (int)(Math.Min((currentProgress.Points + amount) / currentProgress.PointsToLevel, 1) * 100);
            return new AnimateTextLabelIntValueAction(_component.RewardTextNode, fromPercent, toPercent, _durationMs, MathHelper.LinearIntInterpolationDelegate, template: "{0}%");
        }

        private AnimateProgressBarValueAction MakeProgressBarAnimation(CityProgressModel currentProgress, long amount)
        {
            // Resets the bar and label to the current points first, so the tween runs from there
            // to Points + amount in the bar's own units.
            _component.SetProgress(currentProgress.Points, currentProgress.PointsToLevel);
            return new AnimateProgressBarValueAction(_component.ProgressBar, currentProgress.Points + amount, _durationMs, MathHelper.LinearFloatInterpolationDelegate);
        }

        private AbstractIntervalAction CreateAnimation(long amount, CityProgressModel progress)
        {
            var actions = new List<AbstractIntervalAction>();

            // For example, 50 awarded with 30 remaining animates 30; with nothing remaining, the
            // tweens are skipped and only the blink plays.
            amount = Math.Min(amount, (long)progress.PointsRemainder);
            if (amount > 0)
            {
                var textAnimation = MakeTextAnimation(progress, amount);
                var progressBarAnimation = MakeProgressBarAnimation(progress, amount);
                var animation = new ParallelInterval(progressBarAnimation, textAnimation);
                actions.Add(animation);
            }

            // The blink is added whatever the amount, so it always closes the sequence.
            actions.Add(new FuncIntervalAction(() => _component.ShowEnlargeBlink()));
            return new SequenceInterval(actions);
        }
    }
}
