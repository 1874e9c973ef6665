/*
 * Creates the teams round summary view by loading the asset at the path from ITeamsPathResolver,
 * through the shared resource command with default download settings.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Teams.RoundSummary.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.Teams.Common
{
    public class TeamsViewsFactory : ITeamsViewsFactory
    {
        private readonly ITeamsPathResolver _teamsPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public TeamsViewsFactory(ITeamsPathResolver teamsPathResolver, ICreateResourceCommand createResourceCommand)
        {
            _teamsPathResolver = teamsPathResolver;
            _createResourceCommand = createResourceCommand;
        }
        
        /// <summary>
        /// The caller gets the OperationResult unchanged, and TeamsState treats a cancelled result
        /// as a failure to show, skipping its animation.
        /// </summary>
        public Task<OperationResult<ITeamsStateView>> CreateTeamsStateViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ITeamsStateView>(_teamsPathResolver.ResolveTeamsStateViewPath(),
                DownloadSettings.Default, token);
        }
    }
}
