/*
 * Drives the V1 city progress panel: a progress bar with a percentage label, the level and
 * next-reward texts, and the panel's buttons. It reacts to aggregator events for progress changes,
 * level-ups and the showing and hiding of collections. One animator is shared by the progress and
 * level-up animations. A level-up plays the panel and waiting animations, raises
 * LevelUpCoinsFlyToBalance once waiting ends, runs the bar from full down to the new points and
 * finally raises LevelUpPresented.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.City.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Top.Presenters.Common;
using BB.Slots.Common.Ui.Top.States;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Top.Presenters.V1
{
    internal class CityProgressV1Presenter : AbstractTopUiV1Presenter<ContainerNode>
    {
        private const float ProgressBarDuration = 1000f;

        private readonly MachineEventsAggregator _aggregator;
        private readonly AbstractTextRendererNode _progressText;
        private readonly AbstractTextRendererNode _levelText;
        private readonly AbstractTextRendererNode _rewardText;
        private readonly ProgressBarNode _progress;
        
        private readonly ButtonNode[] _buttons;
        private readonly Animator _animator;
        private readonly IControlComponentHolder _containerControl;
        private readonly IControlComponentHolder _waitingAnimation;
        
        /// <summary>
        /// Level to show when the level-up bar animation ends; UpdateLevel writes it and
        /// UpdateLevelText reads it.
        /// </summary>
        private int _newLevelValue;
        
        public CityProgressV1Presenter(ContainerNode container, 
            AbstractTextRendererNode rewardText, 
            IFramePulse pulse, 
            MachineEventsAggregator aggregator,
            CityProgressModel initProgress) : base(container, null)
        {
            _aggregator = aggregator;
            _aggregator.CityProgressChanged.Subscribe(UpdateProgress);
            _aggregator.CityLevelUp.Subscribe(UpdateLevel);
            _aggregator.CollectionsShown.Subscribe(BlockPanel);
            _aggregator.CollectionsHidden.Subscribe(UnBlockPanel);

            _buttons = Container.FindByType<ButtonNode>().ToArray();
            _progress = Container.FindById<ProgressBarNode>("progress");
            _progressText = Container.FindById<AbstractTextRendererNode>("tf_coins");
            _levelText = Container.FindById<AbstractTextRendererNode>("tf_level");
            _waitingAnimation = Container.FindById<IControlComponentHolder>("waiting_animation");
            _rewardText = rewardText;
            // The as-cast gives null when the container is not an IControlComponentHolder, and
            // UpdateLevel calls into this field.
            _containerControl = container as IControlComponentHolder;
            _animator = new Animator(pulse);
            
            SetProgress(initProgress.Points, initProgress.PointsToLevel);
            // First throws if no reward has a positive amount, so the initial model needs at least
            // one such reward.
            SetLevelAndReward(initProgress.Level, initProgress.Rewards.First(r => r.Amount > 0).Amount);
        }

        private void UpdateLevelText()
        {
            _levelText.SetText(_newLevelValue.ToString(CultureInfo.InvariantCulture));
            // Unsubscribes itself, so the level text is written once per level-up and not on every
            // later completion of the shared animator.
            _animator.Done -= UpdateLevelText;
        }

        private async void UpdateLevel(Tuple<CityProgressModel, long> values)
        {
            var (progress, newWin) = values;
            var textLevelUp = (AbstractTextRendererNode) Container.FindById<AbstractTextRendererNode>("tf_win"); 
            _newLevelValue = progress.Level;
            
            textLevelUp.SetText(newWin.ToCommaSeparatedString());
            // Resets the container to "default" before starting "level_up"; that transition is
            // awaited only later, together with the bar animation.
            _containerControl.ToState("default");

            var taskLevelUpAnimation = _containerControl.ToStateAsync("level_up");
            _waitingAnimation.ToState("default");
            await _waitingAnimation.ToStateAsync("wait");
            _aggregator.LevelUpCoinsFlyToBalance.Raise();
            
            // The bar runs from full (PointsToLevel) down to the new points, for example from 100
            // of 100 to 20 of 100, with PointsToLevel as the goal throughout.
            _animator.LinearInterpolation(
                ProgressBarDuration, 
                progress.PointsToLevel,
                progress.Points,
                f => SetProgress(f, progress.PointsToLevel));
            _animator.Done += UpdateLevelText;

            // Both the bar animation and the "level_up" transition must finish before the final
            // level and reward are written and LevelUpPresented is raised.
            await Task.WhenAll(_animator.AnimateAsync(), taskLevelUpAnimation);
            
            SetLevelAndReward(progress.Level, progress.Rewards.First(r => r.Amount > 0).Amount);
            _aggregator.LevelUpPresented.Raise();
        }

        private void UpdateProgress(Tuple<CityProgressModel, CityProgressModel> progresses)
        {
            _levelText.SetText(progresses.Item2.Level.ToString());
            
            // Within one level the bar animates to the new points. On a level change it fills to
            // the old level's goal: 40 of 100 at level 3 moving to level 4 animates from 40 to
            // 100.
            var goal = progresses.Item1.Level == progresses.Item2.Level 
                ? progresses.Item2.Points 
                : progresses.Item1.PointsToLevel;
            
            _animator.LinearInterpolation(ProgressBarDuration, 
                progresses.Item1.Points, 
                goal, 
                value => SetProgress(value, progresses.Item1.PointsToLevel));
            _animator.Start();
        }

        private void SetLevelAndReward(int level, long reward)
        {
            _levelText.SetText(level.ToString(CultureInfo.InvariantCulture));
            _rewardText.SetText(reward.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Truncates to one decimal rather than rounding: 1 of 3 gives 33.333, times 10 is 333.33,
        /// truncated to 333 and shown as "33.3%"; 99.99 shows as "99.9%".
        /// </summary>
        private void SetProgress(float value, float goal)
        {
            _progress.Numeric.SetValues(0, value, goal);
            var percentage = value / goal * 100;
            _progressText.SetText($"{Math.Truncate(percentage * 10) / 10:0.0}%");
        }

        /// <summary>
        /// Only the buttons found under the container at construction are toggled, because _buttons
        /// is filled once.
        /// </summary>
        private void BlockPanel() => ToggleButtons(true);

        private void UnBlockPanel() => ToggleButtons(false);

        private void ToggleButtons(bool isDisabled)
        {
            foreach (var button in _buttons)
                button.Disabled = isDisabled;
        }

        public override void UpdateState(TopUiState state)
        {
            
        }

        public override void Dispose()
        {
            _animator.DisposeIfNotNull();
            _aggregator.CityProgressChanged.Unsubscribe(UpdateProgress);
            _aggregator.CityLevelUp.Unsubscribe(UpdateLevel);
            _aggregator.CollectionsShown.Unsubscribe(BlockPanel);
            _aggregator.CollectionsHidden.Unsubscribe(UnBlockPanel);
        }
    }
}
