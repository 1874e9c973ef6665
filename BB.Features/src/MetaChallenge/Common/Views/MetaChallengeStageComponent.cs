/*
 * Drives one stage of a meta-challenge track. It binds the stage's progress bar, progress text,
 * main reward text, item and reward state holders and a RewardsComponent, and works with an
 * injected cat component and win panel. SetProgress and SetMainReward write values and states
 * directly and record the progress, reward and state. The animation methods later compare against
 * these records. Each animation method builds an action from sequences, parallels and
 * interpolations and starts it on the stage holder's frame pulse, returning its Task. It returns a
 * completed task when there is nothing to change.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.MetaChallenge.Common.Communication.Dto;
using BB.Features.Rewards;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.MetaChallenge.Common.Views
{
    internal class MetaChallengeStageComponent : IMetaChallengeStageComponent
    {
        /// <summary>
        /// Duration handed to GetProgressAnimation for every progress increase, whatever the size
        /// of the step.
        /// </summary>
        private const int IncreaseProgressDurationMs = 1000;
        /// <summary>
        /// The "0" custom format drops decimals with rounding, so an animated value of 3.6 of 10
        /// shows as "4/10".
        /// </summary>
        private const string ProgressTextFormat = "{0:0}/{1:0}";

        private const string AnimState = "anim";
        private const string AnimHideState = "anim_hide";

        private const string ActiveState = "active";
        private const string InactiveState = "inactive";
        private const string CompleteAnimState = "complete_anim";
        private const string CompletedStaticState = "completed_static";

        private const string StaticState = "static";
        private const string DefaultState = "default";

        private const string UpdateStartState = "update_start";
        private const string UpdateEndState = "update_end";

        /// <summary>
        /// The index picks the "stage_{index}" holder and is passed to the cat and the win panel.
        /// Plus one, it is the cat's next stage.
        /// </summary>
        private readonly int _index;
        private readonly ProgressBarNode _progressBar;
        private readonly AbstractTextRendererNode _progressTf;
        private readonly AbstractTextRendererNode _rewardTf;
        private readonly SoundPlayerNode _newLevelRewardSound;
        private readonly IMetaChallengeCatComponent _catComponent;
        private readonly IMetaChallengeWinPanelComponent _winPanelComponent;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        private readonly IControlComponentHolder _stageStates;
        private readonly IControlComponentHolder _itemStates;

        private readonly IControlComponentHolder _stageRewardsStates;
        private readonly AbstractNode _rewardHolder;

        /// <summary>
        /// Last progress written by SetProgress or AnimateProgressAsync. Only a larger value
        /// animates.
        /// </summary>
        private int _currentProgress;
        /// <summary>
        /// Null until SetMainReward runs, and PlayMainRewardUpdateAnimationAsync reads its Amount,
        /// so SetMainReward must come first.
        /// </summary>
        private RewardModel _mainReward;
        /// <summary>
        /// Guards the complete and hide animations. ShowCompleteAnimationAsync also sets it to
        /// Completed.
        /// </summary>
        private MetaChallengeStageState _currentState;

        public MetaChallengeStageComponent(int index, AbstractNode stageNode, SoundPlayerNode newLevelRewardSound, 
            IMetaChallengeCatComponent catComponent, IMetaChallengeWinPanelComponent winPanelComponent,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _index = index;
            _newLevelRewardSound = newLevelRewardSound;
            _catComponent = catComponent;
            _winPanelComponent = winPanelComponent;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            // The state holder id comes from the index: index 2 looks up "stage_2".
            _stageStates = stageNode.FindById<IControlComponentHolder>($"stage_{index}");

            _progressBar = stageNode.FindById<ProgressBarNode>("progress_bar");
            _progressTf = stageNode.FindById<AbstractTextRendererNode>("tf_progress");
            _rewardTf = stageNode.FindById<AbstractTextRendererNode>("reward_text_tf_0");
            _itemStates = stageNode.FindById<IControlComponentHolder>("anim_item");

            _rewardHolder = stageNode.FindById<AbstractNode>("reward_ph");
            _stageRewardsStates = stageNode.FindById<IControlComponentHolder>("event_rewards_ph_cont");
            RewardsComponent = new RewardsComponent(stageNode.FindById("event_rewards_ph"));
        }

        public RewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Sets values without animation. For example, current 3 and total 10 fills the bar to 3 of
        /// 10 and shows "3/10".
        /// </summary>
        public void SetProgress(int current, int total, MetaChallengeStageState state) 
        {
            _currentState = state;
            _currentProgress = current;
            _progressBar.Numeric.SetValues(0, current, total);
            _progressTf.SetText(string.Format(ProgressTextFormat, current, total));

            // Only Active moves the cat to this stage. A state outside these three cases leaves
            // the visual states unchanged.
            switch (state)
            {
                case MetaChallengeStageState.Completed:
                    _stageStates.ToState(CompletedStaticState);
                    _itemStates.ToState(StaticState);
                    break;

                case MetaChallengeStageState.Active:
                    _stageStates.ToState(ActiveState);
                    _itemStates.ToState(DefaultState);
                    _catComponent.SetStage(_index);
                    break;

                case MetaChallengeStageState.Inactive:
                    _stageStates.ToState(InactiveState);
                    _itemStates.ToState(DefaultState);
                    break;
            }
        }

        public void SetMainReward(RewardModel mainReward)
        {
            _mainReward = mainReward;
            _rewardTf.SetText(CreateRewardText(mainReward.Type, mainReward.Amount, mainReward.ItemId));
        }

        public Task PlayMainRewardUpdateAnimationAsync(RewardModel newMainReward)
        {
            // Only the amount is compared. A reward with an equal amount returns at once and is
            // not stored, even if its type or item differs.
            if (newMainReward.Amount == _mainReward.Amount) return TaskUtils.CompletedTask;
            var oldAmount = _mainReward.Amount;
            _mainReward = newMainReward;

            // The sound, the update_start state and the amount count-up start together. The
            // count-up lasts update_start's state duration, and update_end runs after this
            // parallel group. For example, going from 100 to 250 shows intermediate amounts, each
            // rendered with the new reward's type and item.
            var action = new Sequence(new Parallel(
                    new FuncAction(() => _newLevelRewardSound?.Play()),
                    _stageStates.ChangeStateAndWait(UpdateStartState),
                    GetIncreaseAmountAnimation(_rewardTf,
                        _stageStates.FindStateDuration(UpdateStartState),
                        oldAmount,
                        _mainReward.Amount, _mainReward)),
                _stageStates.ChangeStateAndWait(UpdateEndState)
            );

            return action.StartActionAsync(_stageStates.FramePulse);
        }

        public Task ShowCompleteAnimationAsync()
        {
            // The state is set to Completed before the action starts. A stage already completed
            // through SetProgress, or a second call, therefore returns at once and the animation
            // plays only once.
            if (_currentState != MetaChallengeStageState.Completed)
            {
                _currentState = MetaChallengeStageState.Completed;
                // The reward placeholder is set to "none" while the completion state and the win
                // panel's show animation run. It is restored to default before the stage settles
                // on completed_static.
                var action = new Sequence(
                    new Parallel(
                        _stageStates.ChangeStateAndWait(CompleteAnimState),
                        new FuncIntervalAction(() => _stageRewardsStates.ToState("none")),
                        _winPanelComponent.GetShowAnimation(_index, _rewardHolder)),
                    new FuncIntervalAction(() => _stageRewardsStates.ToState(DefaultState)),
                    _stageStates.ChangeStateAndWait(CompletedStaticState)
                );

                return action.StartActionAsync(_stageStates.FramePulse);
            }

            return Task.CompletedTask;
        }

        public Task HideCompleteAnimationAsync()
        {
            // The win panel is hidden only for a stage marked Completed, whether by SetProgress or
            // by ShowCompleteAnimationAsync.
            if (_currentState != MetaChallengeStageState.Completed)
            {
                return Task.CompletedTask;
            }

            return _winPanelComponent.GetHideAnimation().StartActionAsync(_stageStates.FramePulse);
        }

        public Task ChangeStageAnimationAsync()
        {
            // The steps run in order: raise the cat, play the item's anim state, then move the cat
            // to the stage at _index + 1. For example, stage 0 moves the cat to stage 1.
            var action = new Sequence(
                _catComponent.Raise(),
                _itemStates.ChangeStateAndWait(AnimState),
                _catComponent.MoveToNextStage(_index + 1)
            );

            return action.StartActionAsync(_stageStates.FramePulse);
        }

        public Task HideAnimationAsync()
        {
            return _itemStates.ToStateAsync(AnimHideState);
        }

        public Task AnimateProgressAsync(int current, int total)
        {
            // Only increases animate. An equal or lower value returns a completed task without
            // touching the display, so lowering progress needs SetProgress. The stored progress
            // becomes the target before the animation runs, so an overlapping call starts from
            // that target.
            if (_currentProgress < current)
            {
                var oldProgress = _currentProgress;
                _currentProgress = current;
                var action = GetProgressAnimation(SetProgressValues, IncreaseProgressDurationMs, 
                    oldProgress, current, total);
                return action.StartActionAsync(_stageStates.FramePulse);
            }

            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Takes floats so interpolated values can be shown between integers. The text still rounds
        /// them through ProgressTextFormat.
        /// </summary>
        public void SetProgressValues(float current, float total)
        {
            _progressBar.Numeric.SetValues(0, current, total);
            _progressTf.SetText(string.Format(ProgressTextFormat, current, total));
        }

        /// <summary>
        /// Interpolates linearly from start to end over the duration and calls setValues(x, max) on
        /// each change. For example, going from 2 to 5 of 10 passes 3.5 halfway, which shows as
        /// "4/10".
        /// </summary>
        private static AbstractIntervalAction GetProgressAnimation(System.Action<float, float> setValues, float duration,
            float start, float end, float max)
        {
            var value = new InterpolateIntervalAction<float>()
                .WithParameters(duration, start, end, MathHelper.LinearInterpolation);
            value.ValueChange += x => { setValues(x, max); };
            return value;
        }

        /// <summary>
        /// Interpolates a long amount linearly over durationMs and rebuilds the whole reward text
        /// on each step with the given reward's type and item id.
        /// </summary>
        private AbstractAction GetIncreaseAmountAnimation(AbstractTextRendererNode textNode, float durationMs, 
            long startValue,
            long endValue,
            RewardModel reward)
        {
            var value = new InterpolateIntervalAction<long>()
                .WithParameters(durationMs, startValue,
                    endValue,
                    MathHelper.LinearLongInterpolationDelegate);
            value.ValueChange += amount =>
            {
                textNode.SetText(CreateRewardText(reward.Type, amount, reward.ItemId));
            };
            return value;
        }

        /// <summary>
        /// Builds the reward text through the injected creator, passing the item id and amount in
        /// Options together with TextModes.None.
        /// </summary>
        private string CreateRewardText(RewardType rewardType, long amount, int itemId)
        {
            return _rewardDescriptionTextCreator.Create(rewardType, new Options
            {
                Id = itemId,
                Amount = amount,
                ExpirationTime = amount
            }, TextModes.None);
        }
    }
}
