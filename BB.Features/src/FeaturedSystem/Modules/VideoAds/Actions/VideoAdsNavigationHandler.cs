/*
 * Runs a video-ad link: Navigate casts the action data and returns a result that interrupts the
 * parent popup. The result defers the ad flow until its delegate is invoked. The flow loads the ad
 * that the preloader placed in the link data, with a spinner overlay shown meanwhile. It then
 * shows the ad, and only on a completed view adds a rewarding controller for a fixed wait before
 * removing it again.
 */
using System.Threading.Tasks;

using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.VideoAds;
using BB.Features.VideoAds.Models;
using BB.Features.VideoAds.Rewarding.Controllers;
using JetBrains.Annotations;


namespace BB.Features.FeaturedSystem.Modules.VideoAds.Actions
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    internal class VideoAdsNavigationHandler : IVideoAdsNavigationHandler
    {
        private readonly IVideoAdsFacade _videoAdsFacade;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateControllerCommand _createControllerCommand;

        public VideoAdsNavigationHandler(IVideoAdsFacade videoAdsFacade,
                                         IOverlayFactory overlayFactory,
                                         ICreateControllerCommand createControllerCommand)
        {
            _videoAdsFacade = videoAdsFacade;
            _overlayFactory = overlayFactory;
            _createControllerCommand = createControllerCommand;
        }

        public LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action)
        {
            // Throws InvalidCastException when the action's data is not VideoAdsLinkActionData;
            // the preloader relies on the same cast.
            var linkActionData = (VideoAdsLinkActionData)action.Data;

            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                                                () => LoadAndShowVideoAdsAsync(controller, linkActionData));
        }

        private async Task LoadAndShowVideoAdsAsync(ControllerBase controller, VideoAdsLinkActionData linkActionData)
        {
            var token = controller.StopToken;
            var viewContext = controller.ViewContext;

            // A feature turned off between preloading and navigation ends the flow silently, with
            // no overlay or error.
            if (!_videoAdsFacade.IsFeatureEnabled)
            {
                return;
            }

            VideoAdModel videoAda;
            // The using block disposes the spinner overlay on every exit from the load step,
            // including the early return on cancellation.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var placement = linkActionData.PreloadedPlacementModel;
                // This await is outside the try below, so an OperationCanceledException thrown
                // while loading reaches the caller instead of being swallowed.
                var loadAdTask = await _videoAdsFacade.LoadVideoAdAsync(placement, viewContext, token);
                if (loadAdTask.IsCancelled)
                {
                    return;
                }

                videoAda = loadAdTask.Result;
            }

            VideoAdsRewardingDeepLinkController rewardingController = null;
            try
            {
                var showAdTask = await _videoAdsFacade.ShowVideoAsync(videoAda, viewContext, token);
                // No reward controller is created unless the show task completed and its result
                // reports a fully watched ad.
                if (!showAdTask.IsCompleted || !showAdTask.Result.Completed)
                {
                    return;
                }

                rewardingController = _createControllerCommand.CreateAndAddController<VideoAdsRewardingDeepLinkController>(controller, null, viewContext, null, null);

                // The rewarding controller stays attached for RewardingMessagesWaitingTimeMs.
                // Cancelling the controller's stop token ends the wait early through the catch
                // below.
                await Task.Delay(_videoAdsFacade.RewardingMessagesWaitingTimeMs, token);
            }
            catch (System.OperationCanceledException)
            {
                // nop
            }
            finally
            {
                // Runs on every path; rewardingController is still null when the show step
                // returned early or threw, and RemoveIfNotNull then does nothing.
                controller.RemoveIfNotNull(rewardingController);
            }
        }
    }
}
