/*
 * Finds a child node by id with FindByIdAndVerify and wraps it in a new RewardsComponent or
 * VisibleRewardsComponent, one wrapper per call.
 */
using BB.Features.Views.Components;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Common.Extension
{
    public static class RewardsComponentExtensions
    {
        public static IRewardsComponent FindAndWrapWithRewardsComponent(this AbstractNode node, string id)
        {
            return new RewardsComponent(node.FindByIdAndVerify<AbstractNode>(id));
        }

        public static IVisibleRewardsComponent FindAndWrapWithVisibleRewardsComponent(this AbstractNode node, string id)
        {
            return new VisibleRewardsComponent(node.FindByIdAndVerify<AbstractNode>(id));
        }
    }
}
