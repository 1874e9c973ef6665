/*
 * Loads the reward collection popup for a reward and shows it over a light fade overlay, returning
 * once the popup show finishes. A cancelled load ends the command quietly, with nothing shown.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.VideoAds.Common;
using BB.UnitOfWork;
using BB.Utils;
using Monosyne;

namespace BB.Features.VideoAds.CollectRewardAnimation.Commands
{
    internal class ShowVideoAdsCollectRewardPopupCommand : IShowVideoAdsCollectRewardPopupCommand
    {
        private readonly IOverlayFactory _overlayFactory;

        private readonly IVideoAdsViewFactory _videoAdsViewFactory;

        private readonly IShowPopupCommand _showPopupCommand;

        public ShowVideoAdsCollectRewardPopupCommand(IOverlayFactory overlayFactory, IVideoAdsViewFactory videoAdsViewFactory,
            IShowPopupCommand showPopupCommand)
        {
            _overlayFactory = overlayFactory;
            _videoAdsViewFactory = videoAdsViewFactory;
            _showPopupCommand = showPopupCommand;
        }

        public async Task ExecuteAsync(RewardModel rewardModel, IViewContext viewContext, CancellationToken token)
        {
            var popupResult = await _videoAdsViewFactory.CreateCollectRewardPopupAsync(rewardModel, token)
                .ThenDisposeResultIfCancelledAsync(token);
            
            // On cancellation the method returns before any overlay is created or any popup is
            // shown.
            if (popupResult.IsCancelled)
            {
                return;
            }

            var popup = popupResult.Result;

            // The using statements nest, so when the show ends or throws the popup is disposed
            // first and the overlay second.
            using (_overlayFactory.Show(viewContext, OverlaySettings.LightFadeOverlay))
            using (popup)
            {
                await _showPopupCommand.ShowPopupAsync(popup, viewContext, token);
            }
        }
    }
}
