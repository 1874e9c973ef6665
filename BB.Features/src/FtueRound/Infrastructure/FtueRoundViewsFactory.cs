/*
 * Loads the round view and the round summary view as resources through the create-resource
 * command, using paths from the path resolver and default download settings. Each method returns
 * the command's OperationResult task directly and passes the caller's cancellation token through.
 */
using BB.Features.FtueRound.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.FtueRound.Infrastructure
{
    internal class FtueRoundViewsFactory : IFtueRoundViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IFtueRoundPathResolver _pathResolver;
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueRoundViewsFactory(ICreateResourceCommand createResourceCommand, IFtueRoundPathResolver pathResolver, IFtueRoundInfoProvider infoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// The round view path depends on the current round id, so SetupRound must run on the info
        /// provider before this call. The summary view path does not depend on the round.
        /// </summary>
        public Task<OperationResult<IFtueRoundView>> CreateRoundViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IFtueRoundView>(
                _pathResolver.ResolveRoundViewPath(_infoProvider.RoundModel.Id), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IFtueRoundSummaryView>> CreateRoundSummaryViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IFtueRoundSummaryView>(
                _pathResolver.ResolveRoundSummaryViewPath(), DownloadSettings.Default, token);
        }
    }
}
