/*
 * Animates an XP gain on the round-result level panel and splits it across level-ups. The
 * constructor builds the whole animation at once from the XP info, the view info and the level
 * repository, so viewInfo's level and XP move forward before the action runs. Each level gets a
 * text tween and a progress-bar tween played in parallel. Crossing a level adds a step that sets
 * the panel to the new level, followed by the chest-ticket action. Begin starts the built
 * sequence, and Update steps it.
 */
namespace BB.Features.RoundResults.Actions
{
    using System;
    using System.Collections.Generic;
    using BB.Features.Models.Rewards;
    using BB.Features.RoundResults.Model;
    using BB.Features.RoundResults.View.Components;
    using BB.Features.User.Inventory.Levels;
    using BB.Features.User.Models;
    using BB.MonosyneExt.Actions;
    using Monosyne.Actions;
    using Monosyne.Actions.Interval;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;

    public class IncreaseLevelProgressAction : AbstractAction
    {
        #region Dependencies

        private readonly ILevelProgressRoundResultViewComponent _component;

        private readonly AbstractIntervalAction _animation;

        private readonly ILevelInfoRepository _levelInfoRepository;

        #endregion

        public IncreaseLevelProgressAction(XpProgressInfo xpProgressInfo, IRoundResultViewInfo viewInfo, ILevelProgressRoundResultViewComponent component,
            ILevelInfoRepository levelInfoRepository)
        {
            _component = component;
            _levelInfoRepository = levelInfoRepository;
            // CreateAnimation reads _component and _levelInfoRepository, so both must be assigned
            // before this call.
            _animation = CreateAnimation(xpProgressInfo, viewInfo);
        }

        public override void Begin()
        {
            _animation.Begin();
            base.Begin();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            // Passes lastupdatetime, not elapsedtime, to the inner sequence and returns its Step
            // result as this action's result.
            return _animation.Step(lastupdatetime);
        }

        private static AnimateProgressBarValueAction AnimateProgressBarValue(ProgressBarNode xpProgressBar, long addXp, long xpOnLevel, long requiredXp)
        {
            // Bar values are fractions of the level's required XP. For example, 300 XP already on
            // the level, 200 added and 1000 required animate from 0.3 to 0.5, and the duration
            // comes from the gained fraction 0.2.
            float from = (float)xpOnLevel / requiredXp;
            float to = (float)(xpOnLevel + addXp) / requiredXp;
            var duration = RoundResultComponentsUtils.CalculateOneLevelXpActionDuration((float)addXp / requiredXp);
            return new AnimateProgressBarValueAction(xpProgressBar, to, duration, MathHelper.LinearInterpolation, startValue: from);
        }

        private AnimateTextLabelLongValueAction CreateXpTextTweenAction(long addXp, long xpOnLevel, long requiredXp)
        {
            var to = xpOnLevel + addXp;
            // Only {0} is animated; the right-hand number stays fixed. For example, requiredXp
            // 1000 gives the template "{0:n0}/1,000" under a culture that uses comma separators.
            var progressFormat = $"{{0:n0}}/{requiredXp:n0}";
            var duration = RoundResultComponentsUtils.CalculateOneLevelXpActionDuration((float)addXp / requiredXp);
            return new AnimateTextLabelLongValueAction(_component.RewardTextNode, xpOnLevel, to, duration, MathHelper.LinearLongInterpolationDelegate, progressFormat);
        }

        private AnimateProgressBarValueAction CreateProgressBarAction(long addXp, long xpOnLevel, long requiredXp)
        {
            return AnimateProgressBarValue(_component.BasicXpProgressBar, addXp, xpOnLevel, requiredXp);
        }

        /// <summary>
        /// VIP gain: switches the panel to VIP mode, fills the VIP bar and the underlay bar
        /// together, waits a timed step of 700 before turning VIP off, then copies the reached
        /// value back to the basic bar.
        /// </summary>
        private AbstractIntervalAction CreateVipProgressBarAction(long addXp, long xpOnLevel, long requiredXp)
        {
            return new SequenceInterval
            (
                new FuncIntervalAction(() => _component.TurnOnVipProgress()),
                new ParallelInterval
                (
                    AnimateProgressBarValue(_component.VipXpProgressBar, addXp, xpOnLevel, requiredXp),
                    AnimateProgressBarValue(_component.XpUnderlayProgressBar, addXp, xpOnLevel, requiredXp)
                ),
                new TimedIntervalAction(new FuncIntervalAction(() => _component.TurnOffVipProgress()), 700F),
                new FuncIntervalAction(SwitchLevelProgressComponentToBasicProgress)
            );
        }

        private void SwitchLevelProgressComponentToBasicProgress()
        {
            // Переставляем значение для BasicXpProgressBar тем которое реально было.
            _component.BasicXpProgressBar.Numeric.Value =  _component.XpUnderlayProgressBar.Numeric.Value;
            // The underlay is cleared only after its value has been copied, so the basic bar keeps
            // the reached progress when the view switches back.
            _component.XpUnderlayProgressBar.Numeric.Value = 0;

            _component.SwitchToBasicProgress();
        }

        private AbstractIntervalAction CreateAnimation(XpProgressInfo xpProgressInfo, IRoundResultViewInfo viewInfo)
        {
            var addXp = xpProgressInfo.Amount;
            var actions = new List<AbstractIntervalAction>();
            // A do-while loop means an Amount of zero still adds one step for the current level.
            do
            {
                var requiredLevelInfo = _levelInfoRepository.Get(viewInfo.UserLevel);
                // Both values are clamped at zero. For example, a level spanning 1000–2000 with
                // UserXp 1800 and 500 to add gives xpOnLevel 800 and 200 of room, so 200 animate
                // here and 300 carry over to the next pass.
                var xpOnLevel = Math.Max(0, viewInfo.UserXp - requiredLevelInfo.MinExperience);
                var maxXpOnLevel = Math.Max(0, requiredLevelInfo.MaxExperience - viewInfo.UserXp);
                var xpToAnimate = addXp > maxXpOnLevel ? maxXpOnLevel : addXp;
                var textAnim = CreateXpTextTweenAction(xpToAnimate, xpOnLevel, requiredLevelInfo.RequiredExperience);

                // The cast gives both branches of the conditional the common type
                // AbstractIntervalAction.
                var progressBarAction = xpProgressInfo.IsVipXp ? CreateVipProgressBarAction(xpToAnimate, xpOnLevel, requiredLevelInfo.RequiredExperience) : CreateProgressBarAction(xpToAnimate, xpOnLevel, requiredLevelInfo.RequiredExperience) as AbstractIntervalAction;
                actions.Add(new ParallelInterval(textAnim, progressBarAction));
                addXp -= xpToAnimate;
                // A remainder means the level was crossed: the step shows level+1 with level+2 as
                // the next target and zero progress, then plays the chest-ticket action.
                if (addXp > 0)
                {
                    var reachedLevelInfo = _levelInfoRepository.Get(viewInfo.UserLevel + 1);
                    var nextLevelInfo = _levelInfoRepository.Get(viewInfo.UserLevel + 2);
                    actions.Add(new FuncIntervalAction(() => _component.SetLevelData(reachedLevelInfo, nextLevelInfo, 0)));
                    actions.Add(_component.GetShowChestTicketAction());
                    // Moving UserLevel forward makes the next pass read the reached level's range;
                    // XP is advanced just below by the amount animated here.
                    viewInfo.UserLevel = reachedLevelInfo.Level;
                }

                viewInfo.IncreaseValueForRewardWithType(RewardType.Xp, xpToAnimate);
            } while (addXp > 0);

            return new SequenceInterval(actions);
        }
    }
}
