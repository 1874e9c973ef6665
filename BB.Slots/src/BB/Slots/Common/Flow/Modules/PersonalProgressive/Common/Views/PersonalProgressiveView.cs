/*
 * Routes every progressive view call to one PersonalProgressiveItemView chosen by level. Items are
 * built on demand from a progressive_{level} container and cached per level. A level without such
 * a container reuses the item built on the whole container, which is kept under id 0. Update sets
 * the current item, so the forwarding methods always act on the level last passed to Update.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Features.PickGames.Common.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
    internal class PersonalProgressiveView : IPersonalProgressiveView
    {
        /// <summary>
        /// Key of the item built on the whole container, which also serves as the fallback for
        /// levels without their own container.
        /// </summary>
        private const int DefaultId = 0;
        private const string PodFormat = "pod_{0}";
        
        private readonly ContainerNode _container;
        private readonly IControlComponentHolder _bgColorNode;

        private PersonalProgressiveItemView _current;
        private readonly Dictionary<int, PersonalProgressiveItemView> _progressiveItems = new Dictionary<int, PersonalProgressiveItemView>(4);
        
        public PersonalProgressiveView(ContainerNode container, IControlComponentHolder bgColorNode)
        {
            _container = container;
            _bgColorNode = bgColorNode;
            // Until Update runs, every call goes to the item built on the whole container.
            _current = new PersonalProgressiveItemView(container);
            _progressiveItems[DefaultId] = _current;
        }

        public bool TryGetTargetPosition(out Vector2D position)
        {
            return _current.TryGetTargetPosition(out position);
        }
        
        public bool TryGetBlinkPlaceholder(out ContainerNode placeholder)
        {
            return _current.TryGetBlinkPlaceholder(out placeholder);
        }

        public void Update(PersonalProgressV2 progress, string progressFormat = "{0}")
        {
            var level = progress.Level;

            if (!_progressiveItems.ContainsKey(level))
            {
                // Level 3, for example, looks for progressive_3. The result is cached, including
                // the fallback, so each level is looked up only once.
                var newLevelContainer = _container.FindById<ContainerNode>($"progressive_{level}");
                var item = newLevelContainer != null ? new PersonalProgressiveItemView(newLevelContainer) : _progressiveItems[DefaultId];
                _progressiveItems[level] = item;
            }

            // The current item is switched before any values are written, so both these calls and
            // later forwarded calls reach the new level's item.
            _current = _progressiveItems[level];
            _current.SetQuests(level);
            _current.SetRewards(progress.Rewards);
            SetProgressValue(progress.CurrentValue, progress.Goal, progressFormat);

            var levelString = CommonEventNames.GetProgressiveLevelEvent(level);
            (_container as IControlComponentHolder).ToStateSafe(levelString);
            _bgColorNode.ToStateSafe(levelString);
        }

        public void SetProgressValue(long current, long goal, string progressFormat)
        {
            _current.SetProgressValue(current, goal, progressFormat);
        }

        public Task AnimateProgressValueAsync(int itemsCount, long current, long goal, string progressFormat)
        {
            return _current.AnimateProgressValueAsync(itemsCount, current, goal, progressFormat);
        }

        public void AnimateTarget()
        {
            _current.AnimateTarget();
        }

        public void AnimateRewards(ProgressReward[] rewards)
        {
            _current.AnimateRewards(rewards);
        }

        public Task ShowWinningJackpotAsync(int index)
        {
            // Pods are searched for in the whole container, not only in the current level's item.
            var item = _container.FindById<ControlNode>(string.Format(PodFormat, index));
            return item != null ? item.ToStateAsync("anim") : TaskUtils.CompletedTask;
        }
    }
}
