/*
 * Creates the Doors views used around the round: the buy-card indicator, the summary progress and
 * win parts, the reward container state and the two progress bars. Each method is asynchronous,
 * takes a cancellation token and returns the view inside an operation result rather than bare.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Doors.PreRoundProgressBar;
using BB.Bingo.RoomModules.Doors.RoundProgressBar;
using BB.Bingo.RoomModules.Doors.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.Doors.Common
{
    public interface IDoorsViewsFactory
    {
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(
            CancellationToken stopToken);

        Task<OperationResult<IDoorsSummaryProgressView>> CreateSummaryProgressViewAsync(
            CancellationToken cancellationToken);

        Task<OperationResult<IDoorsSummaryWinView>> CreateSummaryWinViewAsync(CancellationToken cancellationToken);

        Task<OperationResult<IRewardContainerStateView>> CreateRewardContainerStateViewAsync(
            CancellationToken cancellationToken);

        /// <summary>
        /// Generic so the caller picks the concrete bar type, such as
        /// IDoorsPreRoundProgressBarViewMobile, which extends IDoorsPreRoundProgressBarView.
        /// </summary>
        Task<OperationResult<TView>> CreatePreRoundProgressBarViewAsync<TView>(CancellationToken stopToken)
            where TView : IDoorsPreRoundProgressBarView;

        /// <summary>
        /// Same pattern as the pre-round bar: TView must implement IDoorsRoundProgressBarView, for
        /// example the mobile variant that extends it.
        /// </summary>
        Task<OperationResult<TView>> CreateRoundProgressBarViewAsync<TView>(CancellationToken stopToken)
            where TView : IDoorsRoundProgressBarView;
    }
}
