/*
 * Loads the ball caller view and the plain ball view as resources. Each call resolves its path
 * anew through the path resolver. It then loads the resource with default download settings and
 * the caller's token, and returns the command's operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BallCaller.Round.Views;
using Core;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;

namespace BB.Bingo.RoomModules.BallCaller.Common
{
    internal class BallCallerViewsFactory : IBallCallerViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBallCallerPathResolver _ballCallerPathResolver;

        public BallCallerViewsFactory(
                ICreateResourceCommand createResourceCommand,
                IBallCallerPathResolver ballCallerPathResolver
        ) {

            _createResourceCommand = createResourceCommand;
            _ballCallerPathResolver = ballCallerPathResolver;
        }

        public Task<OperationResult<IBallCallerView>> CreateBallCallerViewAsync(CancellationToken token) => _createResourceCommand.ExecuteAsync<IBallCallerView>(_ballCallerPathResolver.ResolveBallCallerViewPath(), DownloadSettings.Default, token);

        public Task<OperationResult<IPlainBallView>> CreateBallViewAsync(CancellationToken token) => _createResourceCommand.ExecuteAsync<IPlainBallView>(_ballCallerPathResolver.ResolveBallViewPath(), DownloadSettings.Default, token);
    }
}
