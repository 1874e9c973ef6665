/*
 * Wraps the "grand_reward" node under the given root in a rewards component and exposes it as
 * RewardsComponent.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingProgressWidgetGrandRewardComponent : IThanksgivingProgressWidgetGrandRewardComponent
    {
        public ThanksgivingProgressWidgetGrandRewardComponent(AbstractNode rootNode)
        {
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("grand_reward");
        }

        public IRewardsComponent RewardsComponent { get; }
    }
}
