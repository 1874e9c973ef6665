/*
 * Intercepts clicks on special-event featured-dock items while SpecialEvents is still locked, and
 * shows the reach-level popup instead. CanHandle decides whether the click is taken, and
 * HandleAsync delegates to the popup command for SpecialEvents.
 */
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.GradualUnlock.ReachLevelToUnlock;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.SpecialEvents
{
    class GradualUnlockSpecialEventsLockedClickHandler : IFeaturedDockCustomClickHandler
    {
        private readonly IGradualUnlockRepository _gradualUnlockRepository;
        private readonly IShowReachLevelToUnlockPopupCommand _showReachLevelToUnlockPopupCommand;

        public GradualUnlockSpecialEventsLockedClickHandler(IGradualUnlockRepository gradualUnlockRepository,
            IShowReachLevelToUnlockPopupCommand showReachLevelToUnlockPopupCommand)
        {
            _gradualUnlockRepository = gradualUnlockRepository;
            _showReachLevelToUnlockPopupCommand = showReachLevelToUnlockPopupCommand;
        }

        /// <summary>
        /// All three checks must hold: a SpecialEvents model exists, its state is exactly Locked,
        /// and the item is a special-event type. Clicks during Unlocking or after unlock are left
        /// to other handlers.
        /// </summary>
        public bool CanHandle(Item item)
            => _gradualUnlockRepository.TryGet(GradualUnlockFeature.SpecialEvents, out GradualUnlockModel model)
               && model.State == GradualUnlockState.Locked
               && item.IsSpecialEventType;

        public Task HandleAsync(IViewContext viewContext, CancellationToken token)
            => _showReachLevelToUnlockPopupCommand.ExecuteAsync(GradualUnlockFeature.SpecialEvents, viewContext, token);
    }
}
