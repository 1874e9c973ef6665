/*
 * Creates the Pyramid feature bar and the two round summary views, progress and win,
 * asynchronously. Each call takes a cancellation token and returns an OperationResult wrapping the
 * view.
 */
using BB.Bingo.RoomModules.Pyramid.FeatureBar;
using BB.Bingo.RoomModules.Pyramid.RoundSummary.Views;
using Core;

using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.Common
{
    internal interface IPyramidViewsFactory
    {
        Task<OperationResult<IPyramidFeatureBarView>> CreateFeatureBarViewAsync(CancellationToken cancellationToken);
        Task<OperationResult<IPyramidSummaryProgressView>> CreateSummaryProgressViewAsync(CancellationToken cancellationToken);
        Task<OperationResult<IPyramidSummaryWinView>> CreateSummaryWinViewAsync(CancellationToken cancellationToken);
    }
}
