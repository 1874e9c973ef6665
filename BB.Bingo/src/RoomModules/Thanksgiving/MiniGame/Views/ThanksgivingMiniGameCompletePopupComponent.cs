/*
 * Exposes the rewards component built from the "pop_up" node found under the given root.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameCompletePopupComponent
        : IThanksgivingMiniGameCompletePopupComponent
    {
        public ThanksgivingMiniGameCompletePopupComponent(
            AbstractNode rootNode)
        {
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("pop_up");
        }

        public IRewardsComponent RewardsComponent { get; }
    }
}
