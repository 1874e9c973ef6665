/*
 * Contract for the credits animator. Setup binds it to a scene node and a credits component, and
 * in the shown implementation it must be called before AnimateAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.Features.Chef.Popup.Common.EconomyChange;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.EconomyChange
{
    internal interface IEconomyChangeCreditsAnimator
    {
        void Setup(ContainerNode containerNode, IChefCreditsComponent chefCreditsComponent);

        Task AnimateAsync(long from, long to, EconomyChangeCreditsAnimationConfig config, CancellationToken token);
    }
}
