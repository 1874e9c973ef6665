/*
 * Builds layout nodes that show one pick game reward, either at a given size for a round or at the
 * view's own size for the outro. Both public methods go through one generic builder. It asks the
 * slot views factory for a reward view and wraps that view's content in a bounds layout node that
 * owns the view. It then switches the view to a state named after the reward type and, for
 * collection rewards, puts a collectible view into a placeholder. The factories are held as
 * functions and invoked on each build rather than at construction.
 */
using System;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Rewards;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Info
{
    internal class MemoryRewardsNodeProvider
    {
        private readonly Game _game;
        /// <summary>
        /// Invoked only for collection rewards.
        /// </summary>
        private readonly Func<IRewardViewFactory> _rewardViewFactoryFunc;
        private readonly Func<ISlotViewsFactory> _slotViewsFactoryFunc;

        public MemoryRewardsNodeProvider(Game game, Func<IRewardViewFactory> rewardViewFactory, Func<ISlotViewsFactory> slotViewsFactory)
        {
            _game = game;
            _rewardViewFactoryFunc = rewardViewFactory;
            _slotViewsFactoryFunc = slotViewsFactory;
        }

        public BoundsLayoutElementNode CreateRoundRewardNode(PickRewardModel rewardModel, Size size)
        {
            return Create<IMemoryScatterRoundRewardView>(rewardModel, size);
        }

        public BoundsLayoutElementNode CreateOutroRewardNode(PickRewardModel rewardModel)
        {
            return Create<IMemoryScatterOutroRewardView>(rewardModel, Size.Empty);
        }
        
        private BoundsLayoutElementNode Create<T>(PickRewardModel rewardModel, Size size) where T : IMemoryScatterRewardView
        {
            var factory = _slotViewsFactoryFunc.Invoke();
            
            var rewardView = factory.CreateAndInitialize<T>();
            var node = new BoundsLayoutElementNode(_game);
            node.LayoutElement.MinimumFromPreffered = true;
            node.SetContentAsChild(rewardView.Content);
            // Minimum and preferred size are tied together and the preferred size is not refreshed
            // from the real size, so the node keeps either the requested size or the content's
            // measured bounds. For example, a round node asked for 200x100 stays 200x100 whatever
            // its content measures.
            node.LayoutElement.PrefferedSize = !size.IsValueZero() ? size : rewardView.Content.BoundingRect.Size();
            node.LayoutElement.PrefferedFromReal = false;
            // Registers the view as owned by the node, so the node is what callers hold on to.
            node.AddOwnership(rewardView);
            
            // States
            var state = rewardModel.Type.ToString().ToLowerInvariant();
            // The state is the lowercased enum name, so Coins selects "coins" and Collection
            // selects "collection".
            rewardView.Control.ToState(state);

            if (rewardModel.Type == PickGameRewardType.Collection)
            {
                // The collectible view is sized to the placeholder's bounding rectangle so it
                // fills that slot in the reward view.
                var placeholder = rewardView.Content.FindById<ContainerNode>("prize_placeholder");
                var collectibleView = _rewardViewFactoryFunc.Invoke().Create(RewardType.Collection,
                    new Options{Id = rewardModel.Id, Size = placeholder.BoundingRect.Size()});
                placeholder.AddChild(collectibleView);
            }
            
            return node;
        }
    }
}
