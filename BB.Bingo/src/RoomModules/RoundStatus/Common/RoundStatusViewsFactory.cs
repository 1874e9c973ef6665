/*
 * Loads the pre-round and round status views through the resource command, each from the path the
 * resolver gives for the current skin, with default download settings.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomModules.RoundStatus.PreRound.Views;
using BB.Bingo.RoomModules.RoundStatus.Round.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.RoundStatus.Common
{
    internal class RoundStatusViewsFactory : IRoundStatusViewsFactory
    {
        public RoundStatusViewsFactory(ICreateResourceCommand createResourceCommand,
            IRoundStatusPathResolver roundStatusPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _roundStatusPathResolver = roundStatusPathResolver;
        }
        
        public Task<OperationResult<IPreRoundStatusView>> CreatePreRoundStatusViewAsync(global::System.Threading.CancellationToken token)
        {
            // The operation result is returned unchanged, so the caller handles a cancelled load
            // and owns the created view, including disposing it when it is not used.
            return _createResourceCommand.ExecuteAsync<IPreRoundStatusView>(_roundStatusPathResolver.ResolvePreRoundStatusViewPath(), DownloadSettings.Default, token);
        }
        
        public Task<OperationResult<IRoundStatusView>> CreateRoundStatusViewAsync(global::System.Threading.CancellationToken token)
        {
            // Same flow as above, for the in-round view type.
            return _createResourceCommand.ExecuteAsync<IRoundStatusView>(_roundStatusPathResolver.ResolveRoundStatusViewPath(), DownloadSettings.Default, token);
        }

        // Fields

        private readonly IRoundStatusPathResolver _roundStatusPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
    }
}
