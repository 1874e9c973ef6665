/*
 * Creates ten pirate views asynchronously: map piece, barrel card progress, feature bar, summary
 * progress, small-win and tier-completion states, reward box, power-up bar and card effects, and
 * reward explosion. Each method takes a cancellation token and returns the view wrapped in an
 * OperationResult, so callers reach the view through the result.
 */
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Bingo.RoomModules.Pirate.MiniGame.Views;
using BB.Bingo.RoomModules.Pirate.Powerup.Views;
using BB.Bingo.RoomModules.Pirate.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.Common {
    internal interface IPirateViewsFactory {
        Task<OperationResult<IPirateMapPieceView>> CreateMapPieceAsync(CancellationToken cancellationToken);

        /// <summary>
        /// The barrel capacity is given when the view is created. The created view also exposes
        /// SetBarrelCapacity for changing it afterwards.
        /// </summary>
        Task<OperationResult<IPirateBarrelCardProgressView>> CreateBarrelCardProgressViewAsync(
            int barrelCapacity,
            CancellationToken cancellationToken
        );

        Task<OperationResult<IPirateFeatureBarView>> CreateFeatureBarViewAsync(
            CancellationToken cancellationToken
        );

        /// <summary>
        /// Takes the starting progress as a percentage, the same unit the created view uses in
        /// SetProgress and IncreaseAsync.
        /// </summary>
        Task<OperationResult<IPirateProgressStateView>> CreateSummaryProgressViewAsync(
            int startValuePercent,
            CancellationToken cancellationToken
        );

        Task<OperationResult<IPirateMiniGameSmallWinStateView>> CreateSummaryMiniGameSmallWinViewAsync(
            CancellationToken cancellationToken
        );

        /// <summary>
        /// The amount arrives here as a long, whereas the created view's SetAmount takes text, so
        /// the value is turned into a string somewhere between the two.
        /// </summary>
        Task<OperationResult<IPirateMiniGameTierCompletionStateView>> CreateSummaryMiniGameTierCompletionViewAsync(
            long amount,
            CancellationToken cancellationToken
        );

        /// <summary>
        /// Each reward box is created for a single RewardModel.
        /// </summary>
        Task<OperationResult<IPirateRewardBoxView>> CreateSummaryRewardBoxViewAsync(
            RewardModel rewardModel,
            CancellationToken cancellationToken
        );

        Task<OperationResult<IPiratePowerUpBarEffectView>> CreatePowerUpBarEffectViewAsync(
            CancellationToken cancellationToken
        );

        Task<OperationResult<IPiratePowerUpCardEffectView>> CreatePowerUpCardEffectViewAsync(
            CancellationToken cancellationToken
        );

        Task<OperationResult<IPirateRewardExplosionView>> CreateRewardExplosionViewAsync(
            CancellationToken cancellationToken
        );
    }
}
