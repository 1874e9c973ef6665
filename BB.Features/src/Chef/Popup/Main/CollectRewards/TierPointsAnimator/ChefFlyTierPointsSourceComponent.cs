/*
 * Looks up the "tier_point" node once in the given root and exposes it as the node tier points fly
 * from.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator
{
    internal class ChefFlyTierPointsSourceComponent : IChefFlyTierPointsSourceComponent
    {
        public ChefFlyTierPointsSourceComponent(ContainerNode rootNode)
        {
            FlyTierPointsFromNode = rootNode.FindById<ContainerNode>("tier_point");
        }

        public ContainerNode FlyTierPointsFromNode { get; }
    }
}
