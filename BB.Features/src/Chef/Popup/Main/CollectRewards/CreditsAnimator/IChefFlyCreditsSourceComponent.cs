/*
 * Exposes the scene node that a credits fly animation starts from.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    internal interface IChefFlyCreditsSourceComponent
    {
        AbstractNode FlyCreditsFromNode { get; }
    }
}
