/*
 * Sends taps on a Chef featured-dock item to the reach-level-to-unlock popup while the Chef
 * feature is Locked. The check uses the repository's Chef record and the item type, and the popup
 * command does the work.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.GradualUnlock.ReachLevelToUnlock;
using GradualUnlockFeatureState = BB.Features.GradualUnlock.Model.GradualUnlockState;

namespace BB.Features.GradualUnlock.Chef {
internal class GradualUnlockChefLockedClickHandler : IFeaturedDockCustomClickHandler {
    private readonly IGradualUnlockRepository _gradualUnlockRepository;
    private readonly IShowReachLevelToUnlockPopupCommand _showReachLevelToUnlockPopupCommand;

    public GradualUnlockChefLockedClickHandler(IGradualUnlockRepository gradualUnlockRepository, IShowReachLevelToUnlockPopupCommand showReachLevelToUnlockPopupCommand) {
        _gradualUnlockRepository = gradualUnlockRepository;
        _showReachLevelToUnlockPopupCommand = showReachLevelToUnlockPopupCommand;
    }

    public bool CanHandle(BB.Features.FeaturedDocks.Models.Item item) {
        // Unlike the coming-soon handler, this does not check item availability, so every Chef
        // item matches while the feature is Locked. With no Chef record, TryGet fails and this
        // returns false.
        return _gradualUnlockRepository.TryGet(GradualUnlockFeature.Chef, out var model) && model.State == GradualUnlockFeatureState.Locked && item.Type == BB.Features.FeaturedDocks.Models.ItemType.Chef;
    }

    public Task HandleAsync(IViewContext viewContext, CancellationToken token) {
        return _showReachLevelToUnlockPopupCommand.ExecuteAsync(GradualUnlockFeature.Chef, viewContext, token);
    }
}
}
