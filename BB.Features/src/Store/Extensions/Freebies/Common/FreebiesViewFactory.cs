/*
 * Builds the views of the freebies feature from resource paths that the path resolver supplies.
 * Tile creation loads a template and gives it a model, a styled reward view, and either a
 * countdown or a ready state; failures are reported with error code 100730. The animation methods
 * load a main view together with a companion view in one combined creation, wire the companion
 * into the main view, and return an empty result when the combined creation reports cancellation.
 * Throughout, an empty OperationResult stands for both failure and cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using BB.Features.Store.Extensions.Freebies.Communication.Models;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Views;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.Store.Extensions.Freebies.Common
{
    internal class FreebiesViewFactory : IFreebiesViewFactory
    {
        private readonly IFreebiesPathResolver _freebiesPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IBigSizeRewardViewFactory _bigSizeRewardViewFactory;
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IStyleUiViewFactory _styleUiViewFactory;

        public FreebiesViewFactory(
            IFreebiesPathResolver freebiesPathResolver,
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler,
            IBigSizeRewardViewFactory bigSizeRewardViewFactory,
            IAsyncUiFactory asyncUiFactory,
            IStyleUiViewFactory styleUiViewFactory)
        {
            _freebiesPathResolver = freebiesPathResolver;
            _createResourceCommand = createResourceCommand;
            _errorHandler = errorHandler;
            _bigSizeRewardViewFactory = bigSizeRewardViewFactory;
            _asyncUiFactory = asyncUiFactory;
            _styleUiViewFactory = styleUiViewFactory;
        }

        public async Task<OperationResult<IFreebieTileView>> CreateFreebieTileViewAsync(FreebieTileModel tileModel, CancellationToken token)
        {
            var resourcePath = _freebiesPathResolver.GetFreebieTileViewPath(tileModel.TileAsset);
            // The tile template loads with DownloadSettings.Default, and the caller's token is
            // passed through.
            var tileViewResult = await _createResourceCommand.ExecuteAsync<IFreebieTileView>(resourcePath, BB.Features.Resources.Remote.Models.DownloadSettings.Default, token);
            
            // A cancelled result while the token is not cancelled means the load failed rather
            // than being stopped by the caller. It is therefore reported as an error, with the
            // asset path.
            if (!token.IsCancellationRequested && tileViewResult.IsCancelled)
            {
                var tileViewResourcePath = _freebiesPathResolver.GetFreebieTileViewPath(tileModel.TileAsset);
                ReportTileCreationError(tileModel.Id, $"Tile template creation failed, path to the asset: '{tileViewResourcePath}'");
                return new OperationResult<IFreebieTileView>();
            }

            // Cancellation by the caller is not reported. A view that did finish loading is
            // disposed, and an empty result is returned.
            if (token.IsCancellationRequested)
            {
                tileViewResult.DisposeIfCompleted();
                return new OperationResult<IFreebieTileView>();
            }

            // A tile without a position in the tile line gets Id -1; for example,
            // PositionInTileLine 3 gives Id 3, and null gives -1.
            var tileViewModel = new TileViewModel {Id = tileModel.PositionInTileLine ?? -1};
            var tileView = tileViewResult.Result;
            tileView.SetTileViewModel(tileViewModel);

            // The styled reward view is sized to the tile's placeholder. If that fails, the
            // half-built tile is disposed, so the caller gets nothing to clean up.
            if (_styleUiViewFactory.TryCreateRemoteView(tileModel.PromisedReward.Options.StyleUi, tileView.StyleUiRewardPlaceholderSize, out var rewardView))
            {
                tileView.SetStyledUiRewardView(rewardView);
            }
            else
            {
                ReportTileCreationError(tileModel.Id, "StyleUI content creation failed");
                tileView.Dispose();
                return new OperationResult<IFreebieTileView>();
            }
            
            // Example: an ExpirationTime 90 seconds after Time.Now gives a timeLeft of 00:01:30,
            // and ShowTimer is called. An expiration at or before now gives zero or a negative
            // span, and ShowFreebie is called instead.
            var timeLeft = tileModel.ExpirationTime - Time.Now;
            if (timeLeft > System.TimeSpan.Zero)
            {
                tileView.ShowTimer(timeLeft);
            }
            else
            {
                tileView.ShowFreebie();
            }
            
            // The original load result is returned; it still wraps the same tile view, which is
            // now configured.
            return tileViewResult;
        }

        public Task<OperationResult<IFreebiesRewardBoxParticlesView>> CreateVipRewardBoxParticlesViewAsync(CancellationToken token)
        {
            // A single loader call: the particles view is returned as loaded, with nothing
            // attached to it.
            return _asyncUiFactory.CreateAsync<IFreebiesRewardBoxParticlesView>(_freebiesPathResolver.GetFreebiesRewardBoxParticlesViewPath(), true, token);
        }

        public async Task<OperationResult<IFreebiesCollectRewardAnimationPopup>> CreateFreebiesCollectRewardAnimationPopupAsync(string skin, RewardModel rewardModel, CancellationToken token)
        {
            // The popup and the big reward view are created together by CreateAllOrDisposeAsync,
            // which yields one result holding both as a pair. The reward view's own load also
            // passes through ThenDisposeResultIfCancelledAsync with the same token.
            var freebiesCollectRewardAnimationPopupResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _asyncUiFactory.CreateAsync<IFreebiesCollectRewardAnimationPopup>(_freebiesPathResolver.GetFreebiesCollectRewardAnimationViewPath(skin), true, token),
                () => _bigSizeRewardViewFactory.CreateAsync(rewardModel, token).ThenDisposeResultIfCancelledAsync(token), token);

            if (freebiesCollectRewardAnimationPopupResult.IsCancelled)
            {
                return new OperationResult<IFreebiesCollectRewardAnimationPopup>();
            }

            var (freebiesCollectRewardAnimationPopup, rewardView) = freebiesCollectRewardAnimationPopupResult.Result;
            // The reward view is scaled into the popup's icon placeholder before the popup is
            // returned.
            freebiesCollectRewardAnimationPopup.SetRewardIcon(rewardView);

            return new OperationResult<IFreebiesCollectRewardAnimationPopup>(freebiesCollectRewardAnimationPopup);
        }

        public async Task<OperationResult<IFreebiesVipIconView>> CreateVipIconViewAsync(string skin, CancellationToken token)
        {
            // The icon and its particles load as a pair under one token. Both paths come from the
            // same skin.
            var vipIconResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _asyncUiFactory.CreateAsync<IFreebiesVipIconView>(_freebiesPathResolver.GetFreebiesVipIconAnimationViewPath(skin), true, token),
                () => _asyncUiFactory.CreateAsync<IFreebiesVipIconParticlesView>(_freebiesPathResolver.GetFreebiesVipIconParticlesViewPath(skin), true, token), token);

            if (vipIconResult.IsCancelled)
            {
                return new OperationResult<IFreebiesVipIconView>();
            }
            
            var (freebiesVipIconView, freebiesVipIconParticlesView) = vipIconResult.Result;
            // This call is what gives the icon view's ParticlesView its value before any caller
            // sees the view.
            freebiesVipIconView.SetParticlesToPlaceholder(freebiesVipIconParticlesView);
            
            return new OperationResult<IFreebiesVipIconView>(freebiesVipIconView);
        }

        public Task<OperationResult<IFreebiesVipIconOverlayView>> CreateVipIconOverlayViewAsync(string skin, CancellationToken token)
        {
            return _asyncUiFactory.CreateAsync<IFreebiesVipIconOverlayView>(_freebiesPathResolver.GetFreebiesVipIconOverlayViewPath(skin), true, token);
        }

        public async Task<OperationResult<IFreebiesRewardBoxAnimationView>> CreateRewardBoxViewAsync(string skin, RewardModel rewardModel, CancellationToken token)
        {
            // This uses the same pairing as the popup: the box animation view and the big reward
            // view are created together, and the reward view is then scaled into the box
            // placeholder.
            var rewardBoxResult = await TransactionsFacade.CreateAllOrDisposeAsync(() => _asyncUiFactory.CreateAsync<IFreebiesRewardBoxAnimationView>(_freebiesPathResolver.GetFreebiesRewardBoxAnimationViewPath(skin), true, token),
                () => _bigSizeRewardViewFactory.CreateAsync(rewardModel, token).ThenDisposeResultIfCancelledAsync(token), token);

            if (rewardBoxResult.IsCancelled)
            {
                return new OperationResult<IFreebiesRewardBoxAnimationView>();
            }

            var (freebiesRewardBoxAnimationView, boxView) = rewardBoxResult.Result;
            freebiesRewardBoxAnimationView.SetRewardBoxView(boxView);
            
            return new OperationResult<IFreebiesRewardBoxAnimationView>(freebiesRewardBoxAnimationView);
        }

        private void ReportTileCreationError(string tileId, string reason)
        {
            // Every tile error is sent with code 100730, and the tile id and the reason are placed
            // in the message.
            _errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(100730, $"Failed to create freebie tile. Tile id: {tileId}. Reason: {reason}."));
        }
    }
}
