/*
 * Creates the pyramid feature bar and round summary views by asking ICreateResourceCommand to
 * build the resource at the path the path resolver gives for each view. Each call uses default
 * download settings and passes on the caller's cancellation token. The command's OperationResult
 * is returned unchanged, so any failure reaches the caller through that result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Pyramid.FeatureBar;
using BB.Bingo.RoomModules.Pyramid.RoundSummary.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.Pyramid.Common
{
    internal class PyramidViewsFactory : IPyramidViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPyramidPathResolver _pathResolver;

        public PyramidViewsFactory(ICreateResourceCommand createResourceCommand, IPyramidPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// The feature bar and the progress summary come from the main bundle, while the win
        /// summary comes from the minigame bundle.
        /// </summary>
        public Task<OperationResult<IPyramidFeatureBarView>> CreateFeatureBarViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand
                .ExecuteAsync<IPyramidFeatureBarView>(_pathResolver.ResolveFeatureBarPath(),
                    DownloadSettings.Default, cancellationToken);
        }

        public Task<OperationResult<IPyramidSummaryProgressView>> CreateSummaryProgressViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IPyramidSummaryProgressView>(
                    _pathResolver.ResolveProgressSummaryView(), DownloadSettings.Default,
                    cancellationToken);
        }

        public Task<OperationResult<IPyramidSummaryWinView>> CreateSummaryWinViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IPyramidSummaryWinView>(
                    _pathResolver.ResolveWinSummaryView(), DownloadSettings.Default,
                    cancellationToken);
        }
    }
}
