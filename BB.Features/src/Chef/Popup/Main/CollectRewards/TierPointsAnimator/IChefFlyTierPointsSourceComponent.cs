/*
 * Exposes the container node that tier points fly animations start from.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator
{
    internal interface IChefFlyTierPointsSourceComponent
    {
        ContainerNode FlyTierPointsFromNode { get; }
    }
}
