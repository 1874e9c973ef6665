/*
 * Tiers button animation contract. It exposes the destination node, a collect animation keyed on
 * lightning mode, and a fly step that receives the animation to run as a callback taking a node.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator
{
    internal interface IChefTiersButtonAnimationComponent
    {
        ContainerNode FlyTierPointsDestinationNode { get; }
        Task PlayCollectTierPointsAsync(bool isLightningModeEnabled);
        Task PlayFlyTierPointsAsync(Func<ContainerNode, Task> flyAnimation, IViewContext viewContext);
    }
}
