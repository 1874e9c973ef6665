/*
 * Builds the video ads views: the reward collection popup, store tiles and tutorial tooltips, each
 * loaded from a path that the path resolver supplies. Every method returns an OperationResult, and
 * this class uses a parameterless OperationResult for each cancelled or failed build. The popup
 * loads together with a big reward view and is filled with the reward text. A tile is filled from
 * its model and shows either a countdown or the advert offer, depending on its expiration time.
 * The tooltip request goes straight to the async UI factory.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Store.Extensions.VideoAds;
using BB.Features.Store.Extensions.VideoAds.Communication.Models;
using BB.Features.Store.Extensions.VideoAds.Tile.Views;
using BB.Features.Store.Extensions.VideoAds.Tutorial.Views;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.VideoAds.CollectRewardAnimation.Views;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.VideoAds.Common
{
    internal class VideoAdsViewFactory : IVideoAdsViewFactory
    {
        private readonly IVideoAdsPathResolver _videoAdsPathResolver;

        private readonly IBigSizeRewardViewFactory _bigSizeRewardViewFactory;

        private readonly ICreateResourceCommand _createResourceCommand;

        private readonly IErrorHandler _errorHandler;

        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        
        private readonly IAsyncUiFactory _asyncUiFactory;
        
        private readonly IStoreVideoAdsUpdateService _storeVideoAdsUpdateService;

        public VideoAdsViewFactory(IVideoAdsPathResolver videoAdsPathResolver,
            IBigSizeRewardViewFactory bigSizeRewardViewFactory, ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler, IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IAsyncUiFactory asyncUiFactory, IStoreVideoAdsUpdateService storeVideoAdsUpdateService)
        {
            _videoAdsPathResolver = videoAdsPathResolver;
            _bigSizeRewardViewFactory = bigSizeRewardViewFactory;
            _createResourceCommand = createResourceCommand;
            _errorHandler = errorHandler;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _asyncUiFactory = asyncUiFactory;
            _storeVideoAdsUpdateService = storeVideoAdsUpdateService;
        }

        public async Task<OperationResult<IVideoAdsCollectRewardAnimationPopup>> CreateCollectRewardPopupAsync(
            RewardModel rewardModel, CancellationToken token)
        {
            // The popup and the reward view are created together through CreateAllOrDisposeAsync;
            // if the combined result is cancelled, an empty result is returned and neither view is
            // used.
            var transactionResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IVideoAdsCollectRewardAnimationPopup>(
                    _videoAdsPathResolver.GetCollectRewardPopupPath(),
                    DownloadSettings.Default, token),
                () => _bigSizeRewardViewFactory.CreateAsync(rewardModel, token),
                token);
            if (transactionResult.IsCancelled)
            {
                return new OperationResult<IVideoAdsCollectRewardAnimationPopup>();
            }

            // The reward view goes inside the popup, and the amount text is the marketing
            // description without the reward name, in large text with short time formatting.
            var (popup, rewardView) = transactionResult.Result;
            popup.AddRewardView(rewardView);
            popup.SetRewardAmountText(_rewardDescriptionTextCreator.CreateMarketingDescriptionWithoutRewardName(
                rewardModel,
                TextModes.LargeText, TimeFormatter.Settings.Short));

            return new OperationResult<IVideoAdsCollectRewardAnimationPopup>(popup);
        }

        public async Task<OperationResult<IVideoAdsTileView>> CreateStoreTileViewAsync(VideoAdsTileModel tileModel, CancellationToken token)
        {
            
            // Three outcomes are checked below: a failed load while the token is still live, a
            // cancelled token, and success.
            var result = await _createResourceCommand.ExecuteAsync<IVideoAdsTileView>(
                _videoAdsPathResolver.GetVideoAdsTileViewPath(tileModel.TileAsset),
                DownloadSettings.Default, token);

            // A cancelled result under a live token means the load itself failed, so it is
            // reported with the tile id and asset path before an empty result is returned.
            if (!token.IsCancellationRequested && result.IsCancelled)
            {
                var assetPath = _videoAdsPathResolver.GetVideoAdsTileViewPath(tileModel.TileAsset);
                ReportTileCreationError(tileModel.Id, assetPath);
                return new OperationResult<IVideoAdsTileView>();
            }

            // When the caller has cancelled, a view that finished loading anyway is disposed,
            // because no caller will receive it.
            if (token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return new OperationResult<IVideoAdsTileView>();
            }

            var tileView = result.Result;
            // A tile with no PositionInTileLine gets id -1; position 2 gives id 2.
            tileView.SetTileViewModel(new TileViewModel
            {
                Id = tileModel.PositionInTileLine ?? -1
            });
            tileView.SetBoostReward(tileModel.VideoAdsData.PromisedReward);
            // The remaining time picks the tile state: with expiration 90 seconds ahead, timeToEnd
            // is 1:30 and the timer shows; at or past expiration the difference is zero or
            // negative, and the advert is offered instead.
            var timeToEnd = tileModel.ExpirationTime - Time.Now;
            if (timeToEnd > System.TimeSpan.Zero)
            {
                tileView.ShowTimer(timeToEnd);
            }
            else
            {
                tileView.ShowVideoAdvert();
            }

            // The same result object that carried the loaded view is returned, with the view now
            // configured.
            return result;
        }

        public Task<OperationResult<IVideoAdsTutorialTooltipView>> CreateTutorialTooltipViewAsync(string asset, CancellationToken token)
        {
            // Unlike tiles, tooltips get no error reporting or setup here, and the factory's
            // result reaches the caller unchanged.
            var viewPath = _videoAdsPathResolver.GetVideoAdsTutorialTooltipViewPath(asset);
            return _asyncUiFactory.CreateAsync<IVideoAdsTutorialTooltipView>(viewPath, true, token);
        }

        private void ReportTileCreationError(string tileId, string assetPath)
        {
            // The failure goes to the shared error handler with a fixed code and a message that
            // names the asset path and the tile id.
            _errorHandler.Handle(
                new ReportableError(
                    100817,
                    $"Failed to create video ads tile from asset at: '{assetPath}'. " +
                    $"Tile id: {tileId}."));
        }
    }
}
