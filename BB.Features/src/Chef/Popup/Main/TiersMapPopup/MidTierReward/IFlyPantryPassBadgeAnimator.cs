/*
 * Declares one cancellable fly animation of the pantry pass badge. It runs from a start container
 * to an end container for a chef id, with a duration in milliseconds.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal interface IFlyPantryPassBadgeAnimator
    {
        Task AnimateAsync(
            ContainerNode startContainer, ContainerNode endContainer,
            int chefId, int durationMs,
            CancellationToken token);
    }
}
