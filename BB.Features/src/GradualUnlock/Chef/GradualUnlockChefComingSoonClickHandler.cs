/*
 * Lets a tap on a Chef featured-dock item that is not yet available open the coming-soon popup,
 * once the Chef feature has left its Locked state. CanHandle decides this from the repository's
 * Chef record and from the item. HandleAsync passes the click straight to the coming-soon command.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.GradualUnlock.ComingSoon;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using GradualUnlockFeatureState = BB.Features.GradualUnlock.Model.GradualUnlockState;

namespace BB.Features.GradualUnlock.Chef {
internal class GradualUnlockChefComingSoonClickHandler : IFeaturedDockCustomClickHandler {
    private readonly IGradualUnlockRepository _gradualUnlockRepository;
    private readonly IShowComingSoonPopupCommand _showComingSoonPopupCommand;

    public GradualUnlockChefComingSoonClickHandler(IGradualUnlockRepository gradualUnlockRepository,
        IShowComingSoonPopupCommand showComingSoonPopupCommand) {
        _gradualUnlockRepository = gradualUnlockRepository;
        _showComingSoonPopupCommand = showComingSoonPopupCommand;
    }

    public bool CanHandle(BB.Features.FeaturedDocks.Models.Item item) {
        // All four checks must pass. A missing Chef record makes TryGet fail and returns false.
        // Because Locked is excluded here, this handler and the locked Chef handler never both
        // accept the same item.
        return _gradualUnlockRepository.TryGet(GradualUnlockFeature.Chef, out var model) && model.State != GradualUnlockFeatureState.Locked && item.Type == BB.Features.FeaturedDocks.Models.ItemType.Chef && !item.IsAvailable;
    }

    public Task HandleAsync(IViewContext viewContext, CancellationToken token) {
        return _showComingSoonPopupCommand.ExecuteAsync(GradualUnlockFeature.Chef, viewContext, token);
    }
}
}
