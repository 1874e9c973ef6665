/*
 * Reward fly view set up with a RewardType. It then supplies a collect interval action and a
 * points collect action between two nodes.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Utils.Showing.Views;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views
{
    internal interface IRewardFlyAnimView : IContentView, IRewardComponentView
    {
        void Setup(RewardType rewardType);

        AbstractIntervalAction GetCollectAction();
        AbstractAction GetPointsCollectAction(AbstractNode from, AbstractNode to);
    }
}
