/*
 * Wraps the scene node of an extra rewards container. It exposes a rewards component over the
 * "rewards_states" node.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal class CatchAndFireExtraRewardsContainerView : UiControl, ICatchAndFireExtraRewardsContainerView
    {
        public CatchAndFireExtraRewardsContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
            // The fly animation duration is read once, from the length of the "count_1" state of
            // that same node.
            FlyAnimationDurationMs = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("rewards_states").FindStateDuration("count_1");
        }

        public IRewardsComponent RewardsComponent { get; }
        public float FlyAnimationDurationMs { get; }
    }
}
