/*
 * Decides whether a featured dock item should answer a click with the coming-soon popup for
 * special events, and shows that popup. CanHandle gates HandleAsync, and the handler applies only
 * after the special events feature has left the Locked state.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock.ComingSoon;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.SpecialEvents
{
    internal class GradualUnlockSpecialEventsComingSoonClickHandler : IFeaturedDockCustomClickHandler
    {
        private readonly IGradualUnlockRepository _gradualUnlockRepository;
        private readonly IShowComingSoonPopupCommand _showComingSoonPopupCommand;
        
        public GradualUnlockSpecialEventsComingSoonClickHandler(IGradualUnlockRepository gradualUnlockRepository,
                                                                IShowComingSoonPopupCommand showComingSoonPopupCommand)
        {
            _gradualUnlockRepository = gradualUnlockRepository;
            _showComingSoonPopupCommand = showComingSoonPopupCommand;
        }
        
        public bool CanHandle(Item item)
        {
            // True only when a SpecialEvents record exists, its state is not Locked, and the item
            // is a special event that is not yet available. If TryGet fails, the model is never
            // read.
            return _gradualUnlockRepository.TryGet(GradualUnlockFeature.SpecialEvents, out GradualUnlockModel model)
                   && model.State != GradualUnlockState.Locked
                   && item.IsSpecialEventType
                   && !item.IsAvailable;
        }
        
        public Task HandleAsync(IViewContext viewContext, CancellationToken token)
        {
            // The popup is keyed only by the SpecialEvents feature, and the clicked item plays no
            // part here.
            return _showComingSoonPopupCommand.ExecuteAsync(GradualUnlockFeature.SpecialEvents, viewContext, token);
        }
    }
}
