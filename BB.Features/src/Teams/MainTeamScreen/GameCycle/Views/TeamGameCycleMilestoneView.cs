/*
 * Shows one reward milestone on the game cycle track: a progress bar, an item whose look is chosen
 * by index, a stone state for locked, ready-to-claim or collected, and a rewards tooltip opened by
 * pressing the item. Setup must run before the item is pressed, because Setup creates
 * RewardsTooltip and the click handler calls it. When the tooltip content raises
 * calculate_wrapper_bounds, the nine-slice background is resized to reach from the first reward
 * placeholder to the last one in use plus padding. For milestones other than the last, the
 * background is also shifted up by half its height.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.MainTeamScreen.GameCycle.Events;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
    internal class TeamGameCycleMilestoneView : UiControl, ITeamGameCycleMilestoneView
    {
        private sealed class Config
        {
            /// <summary>
            /// Loaded from the milestone config; it caps the index used to choose an item_N state.
            /// </summary>
            public int MaxIndex;
        }

        private readonly InputManager _inputManager;
        private readonly Config _config;
        private readonly ProgressBarNode _milestone;
        private readonly IControlComponentHolder _itemTypeStates;
        private readonly IControlComponentHolder _stoneStates;
        private readonly AbstractButtonNode _itemButton;
        private readonly NinePatchNode _background;
        private readonly LayoutGroupNode _layout;

        /// <summary>
        /// Placeholders matched by the reward_ph_{0} pattern starting at 0. The bounds calculation
        /// indexes them by reward number, so rewardsCount must not exceed their count.
        /// </summary>
        private readonly System.Collections.Generic.IReadOnlyList<ContainerNode> _rewardPlaceholders;
        private readonly IControlComponentHolder _itemPositionStates;
        private readonly IControlComponentHolder _rewardTooltipPositionStates;
        private readonly ControlNode _rewardsTooltip;
        private int _index;
        private int _rewardsCount;
        private bool _isLast;

        public TeamGameCycleMilestoneView(InputManager inputManager,
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _inputManager = inputManager;
            _config = LoadConfig<Config>("milestone");
            _milestone = rootNode.FindByIdAndVerify<ProgressBarNode>("milestone_progress");
            _itemPositionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_position");
            _rewardTooltipPositionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_tooltip_position");
            _itemTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_type");
            _stoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_state");
            _background = rootNode.FindByIdAndVerify<NinePatchNode>("nine_slice");
            _layout = rootNode.FindByIdAndVerify<LayoutGroupNode>("flow_layout");
            _rewardPlaceholders = rootNode.FindByIndexFormat<ContainerNode>("reward_ph_{0}", 0).ToList();
            RewardsComponent = new RewardsComponent(rootNode);

            _rewardsTooltip = rootNode.FindByIdAndVerify<ControlNode>("reward_tooltip");
            _rewardsTooltip.AddEventHandler("calculate_wrapper_bounds",
                (_) => OnCalculateBounds(_rewardsCount - 1));

            _itemButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("item");
            // RewardsTooltip is read at click time, so the tooltip created by the most recent
            // Setup is the one shown.
            _itemButton.Clicked += () => { RewardsTooltip.Show(); };
        }

        public IRewardsComponent RewardsComponent { get; }

        public TooltipComponent RewardsTooltip { get; private set; }

        public void Setup(float amount, int target, int index, int rewardsCount, bool isLast)
        {
            _isLast = isLast;
            _rewardsCount = rewardsCount;
            _milestone.Numeric.Max = target;
            _milestone.Numeric.Value = amount;
            // Clamps to MaxIndex. With MaxIndex 4, index 7 selects item_4, while index 2 selects
            // item_2.
            _index = Math.Min(index, _config.MaxIndex);
            _itemTypeStates.ToState($"item_{_index}");
            // The last milestone uses top placement for both the reward tooltip and the item;
            // every other milestone uses right.
            string tooltipPosition = isLast ? "top" : "right";
            _rewardTooltipPositionStates.ToState(tooltipPosition);
            _itemPositionStates.ToState(tooltipPosition);

            // Each Setup builds a new tooltip, using the top-specific bounce animations for the
            // last milestone.
            RewardsTooltip = CreateRewardsTooltip(isLast);
        }

        public void SetLocked()
        {
            _stoneStates.ToState("default");
        }

        public void SetReadyToCollect()
        {
            _stoneStates.ToState("ready_to_claim");
        }

        public void SetCollected()
        {
            _stoneStates.ToState("collected");
            // Only the collected state disables the item button; SetLocked and SetReadyToCollect
            // leave it unchanged.
            _itemButton.Disabled = true;
        }

        private void OnCalculateBounds(int lastElementIndex)
        {
            CalculateBounds(lastElementIndex);
            if (!_isLast)
            {
                // Moves the background up by half its new height. For example, a height of 220
                // gives PositionY -110.
                _background.TransformModel.PositionY = -_background.SpriteRenderer.Size.Height / 2f;
            }
        }

        private void CalculateBounds(int lastElementIndex)
        {
            int width = _background.SpriteRenderer.Size.Width;

            // The new height is the vertical distance between the first and last reward
            // placeholders, plus the last reward's own height, plus twice the layout padding
            // height. For example, a delta of 120, a reward height of 80 and padding of 10 give
            // 120 + 80 + 20 = 220. The width stays as it was.
            int height = CalculateDelta(lastElementIndex) +
                GetRewardHeight(lastElementIndex) +
                _layout.LayoutGroup.Padding.Height * 2;

            _background.SpriteRenderer.Size = new Size(width, height);
        }

        private int GetRewardHeight(int rewardIndex)
        {
            return GetRewardView(rewardIndex).BoundingRect.Height;
        }
        
        private AbstractNode GetRewardView(int rewardIndex)
        {
            return _rewardPlaceholders[rewardIndex];
        }

        private int CalculateDelta(int lastElementIndex)
        {
            Vector2D rewardWorldPosition = GetRewardView(lastElementIndex).TransformModel.WorldTransform.Position;
            // Converts the last reward's world position into the first reward's local space, so
            // its Y value is the offset between the two. The result is rounded and made positive.
            return (int)Math.Abs(Math.Round(GetRewardView(0).CalculateWorldToLocal(rewardWorldPosition).Y));
        }

        /// <summary>
        /// Only the in and out animation names depend on isLast; the other arguments are the same
        /// for every milestone.
        /// </summary>
        private TooltipComponent CreateRewardsTooltip(bool isLast)
        {
            return new TooltipComponent(
                _inputManager,
                _rewardsTooltip,
                _rewardsTooltip,
                null,
                null,
                null,
                true,
                isLast ? "bounce_in_top" : "bounce_in",
                isLast ? "bounce_out_top" : "bounce_out",
                false
            );
        }
    }
}
