/*
 * Creates the big-win views. Each method resolves a path with IBigWinPathResolver, loads the
 * resource through ICreateResourceCommand with DownloadSettings.Default, and then fills the loaded
 * view with model data. Reward icons are made by IRewardViewFactory. When a load is cancelled, a
 * method returns early without touching a view. Some return the cancelled result unchanged, and
 * others return a new empty OperationResult when the result type differs. Paths that depend on the
 * win type read the resolver's current info model, so these methods also require that model to be
 * set.
 */
using BB.Bingo.RoomModules.BigWin.Common.Models;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Models;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup;
using BB.Bingo.RoomModules.BigWin.RoundSummary.Models;
using BB.Bingo.RoomModules.BigWin.RoundSummary.Views;
using BB.Controllers;
using Core;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BigWin.Announce;
using BB.Bingo.RoomModules.BigWin.BuyCard.Views;
using BB.UnitOfWork;

namespace BB.Bingo.RoomModules.BigWin.Common
{
    internal class BigWinViewsFactory : IBigWinViewsFactory
    {
        private readonly IBigWinPathResolver _bigWinPathResolver;
        
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IRewardViewFactory _rewardViewFactory;
        
        public BigWinViewsFactory(
            IBigWinPathResolver bigWinPathResolver,
            ICreateResourceCommand resourceCommand,
            IRewardViewFactory rewardViewFactory)
        {
            _bigWinPathResolver = bigWinPathResolver;
            
            _createResourceCommand = resourceCommand;
            _rewardViewFactory = rewardViewFactory;
        }
        
        public async Task<OperationResult<IJackpotWheelView>> CreateWheelViewAsync(JackpotWheelModel wheelModel, IViewContext viewContext, CancellationToken token)
        {
            // This is the only load in this factory that is given a view context.
            var result = await _createResourceCommand.ExecuteAsync<IJackpotWheelView>(_bigWinPathResolver.ResolveBigWinJackpotWheelPath(), DownloadSettings.Default, viewContext, token);
            if (result.IsCancelled) return result;
            
            var wheelView = result.Result;
            
            // Model wedges are matched to view wedges by their Position, not by list order, so
            // every Position must be a valid index into the view's Wedges.
            for (var index = 0; index < wheelModel.Wedges.Count; index++)
            {
                var modelWedge = wheelModel.Wedges[index];
                var viewWedge = wheelView.Wedges[modelWedge.Position];
               
                // A jackpot wedge shows only the jackpot marker; every other wedge gets its reward
                // amount and an icon created for its reward type.
                if (modelWedge.IsJackpot)
                {
                    viewWedge.SetJackpot();
                }
                else
                {
                    viewWedge.SetAmount(modelWedge.Reward.Amount);
                    viewWedge.SetRewardIcon(_rewardViewFactory.Create(modelWedge.Reward.Type));
                }
            }
                        
            // The jackpot amount is set once for the reels, after all the wedges are filled.
            wheelView.JackpotReels.SetJackpotAmount(wheelModel.JackpotAmount);
              
            return result;
        }
        
        public async Task<OperationResult<IJackpotWheelWinPopup>> CreateJackpotWheelWinPopupAsync(JackpotWinPopupViewModel viewModel, CancellationToken token)
        {
            // IsJackpot chooses both the popup resource and, below, which win page is added first.
            var resourcePath = viewModel.IsJackpot
                ? _bigWinPathResolver.ResolveJackpotWheelGrandWinPopupPath()
                : _bigWinPathResolver.ResolveJackpotWheelWinPopupPath();
            
            var result = await _createResourceCommand.ExecuteAsync<IJackpotWheelWinPopup>(resourcePath, DownloadSettings.Default, token);
            if (result.IsCancelled) return result;
 
            var popup = result.Result;
           
            if (viewModel.IsJackpot)
            {
                popup.AddJackpotWinPage(viewModel.Amount);
            }
            else
            {
                popup.AddSmallWinPage(viewModel.Amount);
            }

            // The bigger-prizes page is added after the win page, and only when a mode value is
            // present.
            if (viewModel.BiggerPrizePopupMode != null)
            {
                popup.AddBiggerPrizesPage(viewModel.BiggerPrizePopupMode.Value);
            }
            
            switch (viewModel.Type)
            {
                case BigWinType.GloriousWin:
                    popup.ToGloriousView();
                    break;
                case BigWinType.RoyalWin:
                    popup.ToRoyalView();
                    break;
                default:
                    // The popup was already loaded and filled, so it is disposed before the throw
                    // and not left to the caller. Types other than GloriousWin and RoyalWin end
                    // here.
                    popup.Dispose();
                    throw new ArgumentOutOfRangeException($"Cannot create win popup for big win type: {viewModel.Type}");
            }
             
            return result;
        }

        public async Task<OperationResult<IJackpotWheelPreloaderView>> CreateJackpotWheelPreloaderViewAsync(CancellationToken token)
        {
            // Loads the preloader and its fireworks view in one CreateAllOrDisposeAsync call; the
            // fireworks view is then attached to the preloader, so the caller receives only the
            // preloader.
            var createViewsResult = await TransactionsFacade.CreateAllOrDisposeAsync<IJackpotWheelPreloaderView, IJackpotWheelFireworksView>(
                () => _createResourceCommand.ExecuteAsync<IJackpotWheelPreloaderView>(
                    _bigWinPathResolver.ResolveJackpotWheelPreloaderViewPath(), DownloadSettings.Default, token), 
                () => _createResourceCommand.ExecuteAsync<IJackpotWheelFireworksView>(
                    _bigWinPathResolver.ResolveJackpotWheelPreloaderFireworksViewPath(), DownloadSettings.Default, token), 
                token);

            // A new empty result is needed because the tuple result cannot be returned as the
            // preloader result type.
            if (createViewsResult.IsCancelled) return new OperationResult<IJackpotWheelPreloaderView>();

            var (preloaderView, fireworksView) = createViewsResult.Result;

            preloaderView.AddFireworks(fireworksView);
            
            return new OperationResult<IJackpotWheelPreloaderView>(preloaderView);
        }

        public Task<OperationResult<IBigWinCardOverlayView>> CreateCardOverlayViewAsync(CancellationToken token)
        {
            var bundlePath = _bigWinPathResolver.ResolveCardOverlayPath();
            return _createResourceCommand.ExecuteAsync<IBigWinCardOverlayView>(bundlePath, DownloadSettings.Default, token);
        }

        /// <summary>
        /// The badge path uses the passed type, so it does not depend on the resolver's current
        /// info model.
        /// </summary>
        public Task<OperationResult<RemoteResourceContentView>> CreateBuyCardBadgeViewAsync(BigWinType type, CancellationToken token)
        {
            var resourcePath = _bigWinPathResolver.ResolveBuyCardBadgePath(type);
            return _createResourceCommand
                .ExecuteAsync<RemoteResourceContentView>(resourcePath, DownloadSettings.Default, token);
        }

        public async Task<OperationResult<IBigWinWheelModAnimView>> CreateWheelWinSummaryAnimViewAsync(RewardModel reward, CancellationToken token)
        {
            IBigWinWheelModAnimView view;

            // The reward's IsBigWinJackpot option chooses between the jackpot summary and the
            // regular summary. Only the regular summary gets a reward-type icon.
            if (reward.Options.IsBigWinJackpot)
            {
                var resourcePath = _bigWinPathResolver.ResolveBigWinJackpotSummaryPath();
                var operationResult = await _createResourceCommand.ExecuteAsync<IBigWinJackpotWinAnimView>(resourcePath, DownloadSettings.Default, token);
                if (operationResult.IsCancelled) return new OperationResult<IBigWinWheelModAnimView>();
                
                view = operationResult.Result;
            }
            else
            {
                var resourcePath = _bigWinPathResolver.ResolveBigWinSummaryPath();
                var operationResult = await _createResourceCommand.ExecuteAsync<IBigWinRegularWinAnimView>(resourcePath, DownloadSettings.Default, token);
                if (operationResult.IsCancelled) return new OperationResult<IBigWinWheelModAnimView>();
                
                view = operationResult.Result.WithRewardIcon(_rewardViewFactory.Create(reward.Type));
            }

            // Both branches end here, with the reward amount converted to int and set through the
            // common view interface.
            view.SetAmount((int)reward.Amount);

            return new OperationResult<IBigWinWheelModAnimView>(view);
        }

        public Task<OperationResult<IBigWinPartialView>> CreateSummaryViewAsync(CancellationToken token)
        {
            // Loads the same resource path as the regular branch of
            // CreateWheelWinSummaryAnimViewAsync, but typed as a partial view and returned without
            // filling.
            var resourcePath = _bigWinPathResolver.ResolveBigWinSummaryPath();
            return _createResourceCommand.ExecuteAsync<IBigWinPartialView>(resourcePath, DownloadSettings.Default, token);
        }

        public async Task<OperationResult<IBigWinFlyRewardView>> CreateFlyingRewardViewAsync(RewardModel reward, CancellationToken token)
        {
            // Jackpot rewards fly from the jackpot container resource; all other rewards use the
            // regular container.
            var resourcePath = reward.Options.IsBigWinJackpot 
                ? _bigWinPathResolver.ResolveSummaryJackpotFlyRewardPath() 
                : _bigWinPathResolver.ResolveSummaryRegularFlyRewardPath();
            
            var result = await _createResourceCommand.ExecuteAsync<IBigWinFlyRewardView>(resourcePath, DownloadSettings.Default, token);
            if (result.IsCancelled) return new OperationResult<IBigWinFlyRewardView>();

            var view = result.Result;
            // The icon is set from the reward type, for jackpot and regular containers alike.
            view.SetIcon(_rewardViewFactory.Create(reward.Type));
            
            return new OperationResult<IBigWinFlyRewardView>(view);
        }

        public Task<OperationResult<IBigWinSparklesView>> CreateSparklesViewAsync(CancellationToken token)
        {
            var resourcePath = _bigWinPathResolver.ResolveSummaryFlyRewardSparklesPath();
            return _createResourceCommand.ExecuteAsync<IBigWinSparklesView>(resourcePath, DownloadSettings.Default, token);
        }
        
        public Task<OperationResult<IBigWinAnnounceView>> CreateAnnounceViewAsync(CancellationToken token)
        {
            // The announcer path depends on the current win type and throws for unmapped types.
            var resourcePath = _bigWinPathResolver.ResolveBigWinAnnouncerPath();
            return _createResourceCommand.ExecuteAsync<IBigWinAnnounceView>(resourcePath, DownloadSettings.Default, token);
        }
    }
}
