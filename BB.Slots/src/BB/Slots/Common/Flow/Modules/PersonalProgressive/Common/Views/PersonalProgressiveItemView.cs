/*
 * Drives one personal progressive panel in the scene. It finds the target, progress bar and blink
 * placeholder by id inside the given container, writes the progress text and bar, and switches
 * per-level states. The level-dependent state is kept in _target and _currentRewards. SetQuests
 * replaces _target with the target inside that level's quest container. SetRewards stores the
 * rewards so that AnimateRewards can interpolate from the old values to the new ones.
 * AnimateRewards therefore has nothing to animate from until SetRewards has run.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Features.PickGames.Common.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
    internal class PersonalProgressiveItemView
    {
        /// <summary>
        /// Bar animation length per collected item, multiplied by itemsCount; for example, 3 items
        /// give 300.
        /// </summary>
        private const float SingleItemProgressDuration = 100;
        /// <summary>
        /// Length of each reward counter interpolation in AnimateRewards.
        /// </summary>
        private const float UpdateRewardsDuration = 500f;
        
        private const string QuestsId = "tf_prize_pool";
        /// <summary>
        /// SetTarget fills this with the level number, so level 2 gives quest_cont_2.
        /// </summary>
        private const string TargetContainerId = "quest_cont_{0}";
        private const string TargetId = "target";
        private const string ProgressId = "progress";
        private const string BlinkPlaceholderId = "blink_placeholder";
        /// <summary>
        /// Filled with a reward's label to address the text field that shows that reward's value.
        /// </summary>
        private const string RewardsFormat = "tf_reward_{0}";
        private const string PodFormat = "pod_{0}";

        private const string DefaultState = "default";
        private const string AnimState = "anim";

        
        private readonly ContainerNode _container;
        private readonly ProgressBarNode _progressBar;
        private readonly ContainerNode _blinkPlaceholder; //Item view for Blink animation

        //Depends on Level
        private ControlNode _target;
        private ProgressReward[] _currentRewards; 

        public PersonalProgressiveItemView(ContainerNode container)
        {
            _container = container;
            // The first target is searched for in the whole container. SetQuests may later replace
            // it with the target from a level's quest container.
            _target = _container.FindById<ControlNode>(TargetId);
            _progressBar = container.FindById<ProgressBarNode>(ProgressId);
            // The placeholder is only searched for inside the progress bar, so a view without a
            // bar has no placeholder.
            _blinkPlaceholder = _progressBar?.FindById<ContainerNode>(BlinkPlaceholderId);
        }

        public bool TryGetTargetPosition(out Vector2D position)
        {
            if (_target != null)
            {
                // Converts the target's local position through its parent into world coordinates,
                // so callers can place effects in scene space.
                position = _target.Parent.CalculateLocalToWorld(_target.TransformModel.Position);;
                return true;
            }

            position = Vector2D.Zero;
            return false;
        }
        
        public bool TryGetBlinkPlaceholder(out ContainerNode placeholder)
        {
            placeholder = _blinkPlaceholder;
            return placeholder != null;
        }
        
        public void SetProgressValue(long current, long goal, string progressFormat)
        {
            // The bar is only set when the goal is positive, but the text below is always written,
            // so a zero goal still shows the formatted numbers.
            if (goal > 0 && _progressBar != null)
            {
                _progressBar.Numeric.SetValues(0, current, goal);
            }
            
            // progressFormat receives current as {0} and goal as {1}; the default "{0}" shows only
            // the current value.
            _container.ChangeText(string.Format(progressFormat, current.ToCommaSeparatedString(), goal.ToCommaSeparatedString()), QuestsId);
        }

        public Task AnimateProgressValueAsync(int itemsCount, long current, long goal, string progressFormat)
        {
            // The text jumps to the final value at once; only the bar is animated.
            _container.ChangeText(string.Format(progressFormat, current.ToCommaSeparatedString(), goal.ToCommaSeparatedString()), QuestsId);

            if (goal > 0 && _progressBar != null)
            {
                // Duration grows with the item count, so 4 items give 400.
                float duration = SingleItemProgressDuration * itemsCount;

                var animator = new Animator(_container.GetFramePulse());
                animator
                    .LinearInterpolation(duration, _progressBar.Numeric.Value, current, f =>
                    {
                        _progressBar.Numeric.SetValues(0, f, goal);
                    });

                return animator.AnimateAsync();
            }

            return Core.Utils.TaskUtils.CompletedTask;
        }

        public void AnimateTarget()
        {
            // Both states must exist. Going to default first means the switch to anim starts the
            // state again, even if the target was already in it.
            if (_target != null && _target.HasState(DefaultState) && _target.HasState(AnimState))
            {
                _target.ToState(DefaultState);
                _target.ToState(AnimState);
            }
        }

        public void SetRewards(ProgressReward[] rewards)
        {
            _currentRewards = rewards;
            
            foreach (var reward in _currentRewards)
            {
                // Each reward's value goes to the field named by its label, so a label of 2
                // addresses tf_reward_2.
                _container.ChangeText(reward.Value.ToCommaSeparatedString(), string.Format(RewardsFormat,  reward.Label));
            }
        }
        
        public void SetQuests(int currentLevel)
        {
            // The level event name serves both as the container state and as the level whose
            // target is then picked.
            var level = CommonEventNames.GetProgressiveLevelEvent(currentLevel);
            // Only a ControlNode container that has this state switches level; otherwise the
            // current target is kept.
            if (_container is ControlNode control && control.HasState(level))
            {
                control.ToState(level);
                SetTarget(currentLevel);
            }
        }

        private void SetTarget(int level)
        {
            var targetContainerId = string.Format(TargetContainerId, level);
            var targetContainer = _container.FindById<ContainerNode>(targetContainerId);
            // If the level has no quest container, the previous target stays in use.
            if (targetContainer != null)
            {
                _target = targetContainer.FindById<ControlNode>(TargetId);
            }
        }
        
        public void AnimateRewards(ProgressReward[] rewards)
        {
            // Without rewards stored by SetRewards there is no start value. In that case nothing
            // animates and the new rewards are not stored either.
            if (_currentRewards == null)
            {
                return;
            }
            
            var currentRewards = _currentRewards;
            _currentRewards = rewards;

            // New and old rewards are paired by index, so both arrays are taken to be in the same
            // order.
            for (int i = 0; i < rewards.Length; i++)
            {
                var reward = rewards[i];
                var currentReward = currentRewards[i];
        
                // Each reward gets its own animator, started without awaiting, so all counters run
                // together and the method returns at once.
                var animator = new Animator(_container.GetFramePulse());
                
                animator.LinearDiscreteInterpolation(UpdateRewardsDuration, currentReward.Value, reward.Value, val =>
                {
                    _container.ChangeText(val.ToCommaSeparatedString(), string.Format(RewardsFormat, reward.Label));
                });
                animator.Start();
            }
        }

        public Task ShowWinningJackpotAsync(int index)
        {
            // Pods are found by index, so 1 gives pod_1; if there is no such pod, the returned
            // task is already complete.
            var item = _container.FindById<ControlNode>(string.Format(PodFormat, index));
            return item != null ? item.ToStateAsync(AnimState) : Core.Utils.TaskUtils.CompletedTask;
        }
    }
}
