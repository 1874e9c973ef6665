/*
 * Prize widget for a memory round that keeps one layout node per reward type inside the
 * "layout_content" group of "matches_layout". Each update either rewrites the amount text on the
 * existing node for that type, or creates a node, appends it to the layout and remembers it. Node
 * size is fixed once, at construction, from the layout's bounds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Info;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Widgets
{
    internal class MemoryRoundPrizesWidget : IPickGameWidget<PickRewardModel>
    {
        private const int MaxRewardsCount = 4;
        
        private readonly Dictionary<PickGameRewardType, BoundsLayoutElementNode> _rewards;
        private readonly MemoryRewardsNodeProvider _rewardsNodeProvider;
        private readonly LayoutGroupNode _roundLayout;
        private readonly Monosyne.Size _rewardSize;

        public MemoryRoundPrizesWidget(AbstractNode root, MemoryRewardsNodeProvider rewardsNodeProvider)
        {
            // The initial capacity is MaxRewardsCount, but the dictionary still grows if more
            // types arrive.
            _rewards = new Dictionary<PickGameRewardType, BoundsLayoutElementNode>(MaxRewardsCount);
            _rewardsNodeProvider = rewardsNodeProvider;
            var layoutGroup = root.FindById<ContainerNode>("matches_layout");
            _roundLayout = layoutGroup.FindById<LayoutGroupNode>("layout_content");
            // Each node is the layout width less the horizontal spacing, and a quarter of the
            // layout height less the vertical spacing, truncated. For example, a layout 402 high
            // with spacing 10 gives 402/4 - 10 = 90.5, truncated to 90.
            _rewardSize = new Monosyne.Size(_roundLayout.BoundingRect.Width - _roundLayout.LayoutGroup.Spacing.Width,
                (int) Math.Truncate(_roundLayout.BoundingRect.Height / 4d - _roundLayout.LayoutGroup.Spacing.Height));
        }
        
        /// <summary>
        /// This does nothing; values reach the widget only through UpdateValueAsync.
        /// </summary>
        public void SetValue(PickRewardModel value)
        {
        }

        public Task UpdateValueAsync(PickRewardModel model)
        {
            // A repeated reward type replaces the shown amount instead of adding a node, so the
            // layout holds at most one node per type.
            if (_rewards.TryGetValue(model.Type, out var node))
            {
                node.ChangeText(model.DisplayAmount.ToCommaSeparatedString());
            }
            else
            {
                node = _rewardsNodeProvider.CreateRoundRewardNode(model, _rewardSize);
                node.ChangeText(model.DisplayAmount.ToCommaSeparatedString());
                _roundLayout.AddLayoutElementAsChild(node);
                _rewards[model.Type] = node;
            }
            
            // All the work above is synchronous, so an already completed task is returned.
            return TaskUtils.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}
