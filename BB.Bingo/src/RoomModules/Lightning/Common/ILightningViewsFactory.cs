/*
 * Declares the factory that loads the Lightning views asynchronously. Each method wraps the view
 * in an OperationResult and takes a CancellationToken. Most methods need only the token. A few
 * take setup values: the jackpot widget takes an item count, the fly item a promo flag, the
 * jackpot win view a reward type and the card progress bar a note capacity.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.Lightning.Bff;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using BB.Bingo.RoomModules.Lightning.Powerup.Views;
using BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views;
using BB.Bingo.RoomModules.Lightning.RoundSummary.Views;

using Core;

namespace BB.Bingo.RoomModules.Lightning.Common
{
    internal interface ILightningViewsFactory
    {
        /// <summary>
        /// progressBarItemsCount is a count of the same kind that
        /// ILightningJackpotWidgetView.SetProgressBarItems takes.
        /// </summary>
        Task<OperationResult<ILightningJackpotWidgetView>> CreateJackpotWidgetViewAsync(
            int progressBarItemsCount,
            CancellationToken token);

        /// <summary>
        /// Returns the general IModFlyAnimView, whereas CreateMiniGameFlyItemViewAsync returns
        /// ILightningModFlyAnimView with its ReadyToFlyRewards event.
        /// </summary>
        Task<OperationResult<IModFlyAnimView>> CreateJackpotFlyItemViewAsync(
            bool isPromo,
            CancellationToken token);

        Task<OperationResult<ILightningBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(
            CancellationToken token);

        Task<OperationResult<ILightningMiniGameView>> CreateMiniGameViewAsync(CancellationToken token);

        Task<OperationResult<ILightningMiniGameJackpotWidgetView>> CreateMiniGameJackpotWidgetViewAsync(
            CancellationToken token);

        Task<OperationResult<ILightningModFlyAnimView>> CreateMiniGameFlyItemViewAsync(CancellationToken token);

        /// <summary>
        /// LightningRewardType picks the kind of win view, and the path resolver's
        /// ResolveJackpotWinViewPath takes the same type.
        /// </summary>
        Task<OperationResult<ILightningJackpotWinView>> CreateJackpotWinViewAsync(
            LightningRewardType type,
            CancellationToken token);

        /// <summary>
        /// noteCapacity is an int capacity, the kind
        /// ILightningCardProgressBarView.SetProgressBarCapacity also takes.
        /// </summary>
        Task<OperationResult<ILightningCardProgressBarView>> CreateCardProgressBarViewAsync(
            int noteCapacity,
            CancellationToken token);

        Task<OperationResult<ILightningFlyCardProgressBarView>> CreateCardFlyBarViewAsync(CancellationToken token);

        Task<OperationResult<ILightningSymbolsView>> CreateSymbolsViewAsync(CancellationToken token);

        Task<OperationResult<ILightningMiniGameWinView>> CreateMiniGameWinViewAsync(CancellationToken token);

        Task<OperationResult<ILightningWinStateView>> CreateWinStateViewAsync(CancellationToken token);

        Task<OperationResult<ILightningRewardContainerStateView>> CreateRewardContainerStateViewAsync(
            CancellationToken token);

        Task<OperationResult<ILightningRewardExplosionStateView>>
            CreateRewardExplosionStateViewAsync(CancellationToken token);

        Task<OperationResult<ILightningPromoPopupView>> CreateMiniGamePromoPopupViewAsync(CancellationToken token);

        /// <summary>
        /// Returns the same ILightningFlyCardProgressBarView type as CreateCardFlyBarViewAsync, so
        /// callers can drive either one through the same start, fly and finish calls.
        /// </summary>
        Task<OperationResult<ILightningFlyCardProgressBarView>> CreatePowerUpCardFlyBarViewAsync(CancellationToken token);

        Task<OperationResult<ILightningPowerUpBarEffectView>> CreatePowerUpBarEffectViewAsync(CancellationToken token);

        Task<OperationResult<ILightningPreRoundBffWidgetView>> CreatePreRoundBffWidgetViewAsync(
            CancellationToken token);

        Task<OperationResult<ILightningPreRoundMaximizedWidgetView>> CreatePreRoundMaximizedWidgetViewAsync(
            CancellationToken token);
    }
}
