/*
 * Declares the asynchronous factory the dice minigames use to build their themed views: the
 * out-of-dice tooltip, the minigame popup, dice, board, meeple, icons and reward animations.
 * Almost every method takes a theme name and a cancellation token, and returns its view inside an
 * operation result. Two methods work differently: the board is chosen by board name, and the UI
 * config lookup returns the config itself with no wrapper.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Dice.Common.Factories
{
    internal interface IDiceMinigameViewsFactory
    {
        Task<IOperationResult<IOutOfDiceTooltip>> CreateOutOfDiceTooltipAsync(string themeName, CancellationToken token);

        /// <summary>
        /// The generic parameter is constrained to IMinigameView, so the caller picks the concrete
        /// popup type it expects back.
        /// </summary>
        Task<IOperationResult<TMinigameView>> CreateMinigamePopupViewAsync<TMinigameView>(
            string themeName, CancellationToken token) where TMinigameView : IMinigameView;

        /// <summary>
        /// This is the only member whose task yields a bare value rather than an operation result.
        /// The caller passes in a default instance of the same config type.
        /// </summary>
        Task<TUiConfig> GetUiConfigAsync<TUiConfig>(
            string themeName, TUiConfig defaultConfig, CancellationToken token) where TUiConfig : MinigameUiConfig;

        Task<IOperationResult<IThrowingDiceView>> CreateThrowingDiceViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IThrowingExtraDiceView>> CreateThrowingExtraDiceViewAsync(string contextThemeName, CancellationToken token);

        /// <summary>
        /// The board is looked up by board name, not by theme name.
        /// </summary>
        Task<IOperationResult<IBoardView>> CreateBoardViewAsync(string boardName, CancellationToken token);

        Task<IOperationResult<IMeepleView>> CreateMeepleViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IContentView>> CreateDicePointsIconViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IContentView>> CreateDicePointsBigIconViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IAnimRewardView>> CreateTileRewardAnimationViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IFlyAnimRewardView>> CreateDicePointAnimationViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<IFlyAnimRewardView>> CreateDoubleDiceBoosterAnimationViewAsync(string themeName,
            CancellationToken token);

        /// <summary>
        /// Needs both the reward model and a theme name, unlike the theme-only icon methods.
        /// </summary>
        Task<IOperationResult<IContentView>> CreateRewardWithBackgroundViewAsync(RewardModel reward, string themeName, CancellationToken token);

        Task<IOperationResult<IContentView>> CreateSurpriseBoxIconAsync(string themeName, CancellationToken token);

        Task<IOperationResult<ISurpriseBoxAnimRewardView>> CreateSurpriseBoxAnimationViewAsync(string themeName,
            CancellationToken token);

        Task<IOperationResult<IContentView>> CreateExtraDiceRollIconViewAsync(string themeName, CancellationToken token);

        Task<IOperationResult<ISideMissionFlyRewardView>> CreateSideMissionFlyRewardViewAsync(string themeName,
            CancellationToken token);
    }
}
