/*
 * Each method downloads one meter view with default download settings, from the path the resolver
 * gives, and returns the command's result as it is. Nothing is cached, so every call starts a new
 * resource creation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    /// <summary>
    /// Creates the meter's views from the skin's downloaded resources, at the paths the path
    /// resolver gives.
    /// </summary>
    internal class DaubOMeterViewsFactory : IDaubOMeterViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDaubOMeterPathResolver _pathResolver;

        public DaubOMeterViewsFactory(ICreateResourceCommand createResourceCommand, IDaubOMeterPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<IDaubOMeterProgressRoundView>> CreateProgressViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IDaubOMeterProgressRoundView>(_pathResolver.GetProgressViewPath(), DownloadSettings.Default, token);
        }

        /// <summary>
        /// The summary progress view has its own path and type, separate from the round progress
        /// view.
        /// </summary>
        public Task<OperationResult<IDaubOMeterProgressView>> CreateSummaryProgressViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IDaubOMeterProgressView>(_pathResolver.GetSummaryProgressViewPath(), DownloadSettings.Default, token);
        }

        /// <summary>
        /// The rewards table factory calls this once per reward and disposes the shell itself when
        /// a later step is cancelled.
        /// </summary>
        public Task<OperationResult<IDaubOMeterRewardView>> CreateRewardShellViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IDaubOMeterRewardView>(_pathResolver.GetRewardShellViewPath(), DownloadSettings.Default, token);
        }

        /// <summary>
        /// Used once per table item; the animation view later covers a reward shell's content.
        /// </summary>
        public Task<OperationResult<IDaubOMeterRewardAnimationView>> CreateRewardAnimationViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IDaubOMeterRewardAnimationView>(_pathResolver.GetRewardAnimationViewPath(), DownloadSettings.Default, token);
        }
    }
}
