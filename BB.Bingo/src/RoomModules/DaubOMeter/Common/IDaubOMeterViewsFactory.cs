/*
 * Creates the four daub-o-meter views, each in an OperationResult: round progress, summary
 * progress, reward shell and reward animation.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    interface IDaubOMeterViewsFactory
    {
        Task<OperationResult<IDaubOMeterProgressRoundView>> CreateProgressViewAsync(CancellationToken token);
        /// <summary>
        /// The summary view is typed as the base IDaubOMeterProgressView, without the round view's
        /// click event and promo timer.
        /// </summary>
        Task<OperationResult<IDaubOMeterProgressView>> CreateSummaryProgressViewAsync(CancellationToken token);
        Task<OperationResult<IDaubOMeterRewardView>> CreateRewardShellViewAsync(CancellationToken token);
        Task<OperationResult<IDaubOMeterRewardAnimationView>> CreateRewardAnimationViewAsync(CancellationToken token);
    }
}
