/*
 * Contract for a credits animator: Setup hands it a container node and a credits component, and
 * AnimateAsync then animates between two long amounts under a config, cancellably.
 */
namespace BB.Features.Chef.Popup.Common.EconomyChange
{
    using System.Threading;
    using System.Threading.Tasks;
    using Monosyne.Scene.V3;
    using DisplayReward;

    internal interface IEconomyChangeCreditsAnimator
    {
        void Setup(ContainerNode containerNode, IChefCreditsComponent chefCreditsComponent);
        Task AnimateAsync(long from, long to, EconomyChangeCreditsAnimationConfig animationConfig, CancellationToken token);
    }
}
