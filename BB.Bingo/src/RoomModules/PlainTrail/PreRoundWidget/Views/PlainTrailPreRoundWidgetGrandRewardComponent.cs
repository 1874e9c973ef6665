/*
 * Finds the "grand_reward" node under the given root once, at construction, and exposes it wrapped
 * as a read-only rewards component.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal class PlainTrailPreRoundWidgetGrandRewardComponent : IPlainTrailPreRoundWidgetGrandRewardComponent
    {
        public PlainTrailPreRoundWidgetGrandRewardComponent(AbstractNode rootNode)
        {
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("grand_reward");
        }

        public IRewardsComponent RewardsComponent { get; }
    }
}
