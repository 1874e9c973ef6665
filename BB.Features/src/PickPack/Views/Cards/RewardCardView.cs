/*
 * Card slot for a reward. It wraps the "rewards_states" node as a rewards component and hosts a
 * fly animation view. AddRewardFlyView must be called before either collect method, because both
 * pass straight through to the stored fly view.
 */
using System;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Cards
{
    internal class RewardCardView : UiControl, IRewardCardView
    {
        private readonly ContainerNode _rewardFlyPlaceholder;

        public RewardCardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardFlyPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("fly_reward_ph");

            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public int Index { get; set; }

        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Stores the fly view for the collect calls and places it under the "fly_reward_ph" node.
        /// </summary>
        public void AddRewardFlyView(IRewardFlyAnimView rewardFlyAnimView)
        {
            _rewardFlyAnimView = rewardFlyAnimView;
            _rewardFlyPlaceholder.AddChild(rewardFlyAnimView);
        }

        /// <summary>
        /// Passes the start and end nodes unchanged to the fly view, which builds the points
        /// flight.
        /// </summary>
        public AbstractAction GetPointsCollectAction(AbstractNode from, AbstractNode to)
        {
            return _rewardFlyAnimView.GetPointsCollectAction(from, to);
        }
        
        public AbstractAction GetCollectAction()
        {
            return _rewardFlyAnimView.GetCollectAction();
        }

        private IRewardFlyAnimView _rewardFlyAnimView;
    }
}
