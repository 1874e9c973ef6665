/*
 * Runs the video-ads tutorial for one tile. It creates a tooltip view and highlights the tile's
 * content under a fade overlay. It shows the tooltip at the tile's placeholder and waits until the
 * tooltip is hidden, then sends a tutorial impression. Cancellation at any stage returns without
 * sending it.
 */
using System;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Store.Extensions.VideoAds.Tile.Views;
using BB.Features.Store.Extensions.VideoAds.Tutorial.Views;
using BB.Features.VideoAds.Common;
using BB.Features.VideoAds.Communication;
using BB.UI.Controls;
using BB.UnitOfWork;
using BB.Utils;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.VideoAds.Tutorial
{
    internal class ShowVideoAdsTutorialCommand : IShowVideoAdsTutorialCommand
    {
        private readonly IVideoAdsViewFactory _videoAdsViewFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IVideoAdsApi _videoAdsApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        public ShowVideoAdsTutorialCommand(IVideoAdsViewFactory videoAdsViewFactory, IOverlayFactory overlayFactory,
            IVideoAdsApi videoAdsApi, Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            _videoAdsViewFactory = videoAdsViewFactory;
            _overlayFactory = overlayFactory;
            _videoAdsApi = videoAdsApi;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
        }

        public async Task ExecuteAsync(IVideoAdsTileView tileView, IViewContext viewContext, string asset, string placementName, CancellationToken token)
        {
            var result = await _videoAdsViewFactory
                .CreateTutorialTooltipViewAsync(asset, token)
                .ThenDisposeResultIfCancelledAsync(token);

            // The token is checked as well, because it may be cancelled after the view was
            // created.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            // On leaving the block the tooltip is disposed first and then the overlay, early
            // return included.
            using (_overlayFactory.ShowHighlighted(viewContext.View, OverlaySettings.DefaultFadeOverlay, tileView.Content))
            using (var tooltip = result.Result)
            {
                tooltip.Show(tileView.TutorialTooltipPlaceholder);
                await TaskUtils.FromEventSafe(a => tooltip.Hidden += a, a => tooltip.Hidden -= a, token);

                // Distinguishes a cancelled wait from the tooltip actually being hidden.
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Sent only after the tooltip was hidden without cancellation.
            SendImpression(placementName);
        }

        private async void SendImpression(string placementName)
        {
            // Not awaited by ExecuteAsync and uses CancellationToken.None, so sending is not tied
            // to the caller's token; a failure is handled as a silent request with the given code
            // and message.
            await _executionStrategyBuilderFactory()
                .ForSilentRequest(100818, "VideoAds tutorial impression sending has failed.")
                .Build()
                .ExecuteAsync(() => _videoAdsApi.SendTutorialImpressionAsync(placementName), CancellationToken.None);
        }
    }
}
