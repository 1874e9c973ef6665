/*
 * Wraps a container node and exposes its "credits_point" child as the node credits fly from,
 * looked up once when the component is built.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    internal class ChefFlyCreditsSourceComponent : IChefFlyCreditsSourceComponent
    {
        public ChefFlyCreditsSourceComponent(ContainerNode rootNode)
        {
            FlyCreditsFromNode = rootNode.FindById("credits_point");
        }

        public AbstractNode FlyCreditsFromNode { get; }
    }
}
