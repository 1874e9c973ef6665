/*
 * Reward card that exposes its rewards component and accepts reward fly views. It also builds a
 * points collect action between two scene nodes.
 */
using BB.Features.Views.Components;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Cards
{
    internal interface IRewardCardView : ICardView
    {
        IRewardsComponent RewardsComponent { get; }

        void AddRewardFlyView(IRewardFlyAnimView rewardFlyAnimView);

        AbstractAction GetPointsCollectAction(AbstractNode from, AbstractNode to);
    }
}
