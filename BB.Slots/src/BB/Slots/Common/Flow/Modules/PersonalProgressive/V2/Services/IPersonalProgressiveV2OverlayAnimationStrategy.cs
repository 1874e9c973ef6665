/*
 * Applies and removes a V2 overlay on an apparatus as awaitable steps. Applying takes the full
 * overlay data, removing needs only a Point position, and both accept a stop token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Reels;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    internal interface IPersonalProgressiveV2OverlayAnimationStrategy
    {
        Task ApplyOverlayAsync(IApparatus apparatus, PersonalProgressiveV2OverlayData overlayData,
            CancellationToken stopToken);
        Task RemoveOverlayAsync(IApparatus apparatus, Point position, CancellationToken stopToken);
    }
}
