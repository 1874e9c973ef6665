/*
 * Loads the Lightning room's views as resources. Each method asks the path resolver for a resource
 * path, then runs the create-resource command with default download settings and the caller's
 * cancellation token, typed to the view interface it returns. Most methods hand back the command's
 * task without awaiting it, so the caller awaits the load and gets the command's OperationResult
 * directly. Two methods await the load and configure the loaded view before returning it. The
 * factory holds no state of its own beyond its two injected collaborators.
 */
using BB.Bingo.RoomModules.Lightning.Bff;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.Lightning.Common
{
    internal class LightningViewsFactory : ILightningViewsFactory
    {
        /// <summary>
        /// Does the actual resource loading; every factory method goes through it, with a view
        /// interface as the type argument.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Supplies the resource path for each view kind; the jackpot win path is chosen from a
        /// reward type.
        /// </summary>
        private readonly ILightningPathResolver _pathResolver;

        /// <summary>
        /// Stores both collaborators as given; nothing is loaded until one of the Create methods is
        /// called.
        /// </summary>
        public LightningViewsFactory(
            ICreateResourceCommand createResourceCommand,
            ILightningPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// Loads the pre-round jackpot widget and, once it has arrived, sets how many progress bar
        /// items it shows, e.g. 4 when the caller passes 4.
        /// </summary>
        public async Task<OperationResult<ILightningJackpotWidgetView>> CreateJackpotWidgetViewAsync(int progressBarItemsCount, CancellationToken token)
        {
            var jackpotWidgetView = await _createResourceCommand.ExecuteAsync<ILightningJackpotWidgetView>(
                _pathResolver.ResolvePreRoundJackpotWidgetViewPath(),
                DownloadSettings.Default,
                token);
            
            // A cancelled load is returned as it came, so the caller sees the cancellation and the
            // widget is left unconfigured.
            if (jackpotWidgetView.IsCancelled)
                return jackpotWidgetView;
            
            // Reached only when the load was not cancelled, so the widget is returned already
            // configured.
            jackpotWidgetView.Result.SetProgressBarItems(progressBarItemsCount);
            
            return jackpotWidgetView;
        }
        
        /// <summary>
        /// isPromo true loads the promo fly-item resource and false loads the regular one; both are
        /// typed as IModFlyAnimView, so callers handle them alike.
        /// </summary>
        public Task<OperationResult<IModFlyAnimView>> CreateJackpotFlyItemViewAsync(bool isPromo, CancellationToken token)
        {
            var path = isPromo 
                ? _pathResolver.ResolveJackpotPromoFlyItemViewPath() 
                : _pathResolver.ResolveJackpotFlyItemViewPath();

            // Returned without awaiting, so the caller awaits the load and receives the command's
            // OperationResult unchanged.
            return _createResourceCommand.ExecuteAsync<IModFlyAnimView>(
                path,
                DownloadSettings.Default,
                token);
        }
        
        /// <summary>
        /// Resolves the path into a local first, then loads it the same way as the other unawaited
        /// loaders.
        /// </summary>
        public Task<OperationResult<ILightningBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(CancellationToken token)
        {
            var path = _pathResolver.ResolveBffOverCardSelectionViewPath();
            return _createResourceCommand.ExecuteAsync<ILightningBffOverCardSelectionView>(
                path,
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<ILightningMiniGameView>> CreateMiniGameViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningMiniGameView>(
                _pathResolver.ResolveMiniGameViewPath(),
                DownloadSettings.Default,
                token);
        }
        
        public Task<OperationResult<ILightningMiniGameJackpotWidgetView>> CreateMiniGameJackpotWidgetViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningMiniGameJackpotWidgetView>(
                _pathResolver.ResolveMiniGameJackpotWidgetViewPath(),
                DownloadSettings.Default,
                token);
        }
        
        public Task<OperationResult<ILightningModFlyAnimView>> CreateMiniGameFlyItemViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningModFlyAnimView>(
                _pathResolver.ResolveMiniGameFlyItemViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// The resolver picks the win view path from the reward type passed in, so different reward
        /// types can load different resources.
        /// </summary>
        public Task<OperationResult<ILightningJackpotWinView>> CreateJackpotWinViewAsync(LightningRewardType type, CancellationToken token)
        {
            var path = _pathResolver.ResolveJackpotWinViewPath(type);
            return _createResourceCommand.ExecuteAsync<ILightningJackpotWinView>(
                path,
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Follows the same await-then-configure flow as CreateJackpotWidgetViewAsync: it loads the
        /// card progress bar, then sets its capacity to noteCapacity.
        /// </summary>
        public async Task<OperationResult<ILightningCardProgressBarView>> CreateCardProgressBarViewAsync(int noteCapacity, CancellationToken token)
        {
            var cardProgressBarView = await _createResourceCommand.ExecuteAsync<ILightningCardProgressBarView>(
                _pathResolver.ResolveCardProgressBarViewPath(),
                DownloadSettings.Default,
                token);
            
            // Cancellation returns early, before the capacity is set, so a cancelled load comes
            // back without the view being configured.
            if (cardProgressBarView.IsCancelled)
                return cardProgressBarView;
            
            cardProgressBarView.Result.SetProgressBarCapacity(noteCapacity);
            
            return cardProgressBarView;
        }

        /// <summary>
        /// Loads the card fly bar. CreatePowerUpCardFlyBarViewAsync loads the same view interface
        /// from a different path.
        /// </summary>
        public Task<OperationResult<ILightningFlyCardProgressBarView>> CreateCardFlyBarViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningFlyCardProgressBarView>(
                _pathResolver.ResolveCardFlyBarViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<ILightningWinStateView>> CreateWinStateViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningWinStateView>(
                _pathResolver.ResolveWinStateViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<ILightningSymbolsView>> CreateSymbolsViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningSymbolsView>(
                _pathResolver.ResolveSymbolsViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<ILightningRewardContainerStateView>> CreateRewardContainerStateViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningRewardContainerStateView>(
                _pathResolver.ResolveRewardContainerStateViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<ILightningRewardExplosionStateView>> CreateRewardExplosionStateViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningRewardExplosionStateView>(
                _pathResolver.ResolveRewardExplosionStateViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<ILightningPromoPopupView>> CreateMiniGamePromoPopupViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningPromoPopupView>(
                _pathResolver.ResolveMiniGamePromoPopupViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Returns the same view type as CreateCardFlyBarViewAsync but uses the power-up fly bar
        /// path, so the two methods differ only in which resource they load.
        /// </summary>
        public Task<OperationResult<ILightningFlyCardProgressBarView>> CreatePowerUpCardFlyBarViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningFlyCardProgressBarView>(
                _pathResolver.ResolvePowerUpCardFlyBarViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// The view interface is named through the Powerup.Views namespace, which this file does
        /// not import.
        /// </summary>
        public Task<OperationResult<Powerup.Views.ILightningPowerUpBarEffectView>> CreatePowerUpBarEffectViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<Powerup.Views.ILightningPowerUpBarEffectView>(
                _pathResolver.ResolvePowerUpBarEffectViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<ILightningMiniGameWinView>> CreateMiniGameWinViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningMiniGameWinView>(
                _pathResolver.ResolveMiniGameWinViewPath(),
                DownloadSettings.Default,
                token);
        }
        
        public Task<OperationResult<ILightningPreRoundBffWidgetView>> CreatePreRoundBffWidgetViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningPreRoundBffWidgetView>(
                _pathResolver.ResolvePreRoundBffWidgetViewPath(),
                DownloadSettings.Default,
                token);
        }
        
        public Task<OperationResult<ILightningPreRoundMaximizedWidgetView>> CreatePreRoundMaximizedWidgetViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILightningPreRoundMaximizedWidgetView>(
                _pathResolver.ResolvePreRoundMaximizedWidgetViewPath(),
                DownloadSettings.Default,
                token);
        }
    }
}
