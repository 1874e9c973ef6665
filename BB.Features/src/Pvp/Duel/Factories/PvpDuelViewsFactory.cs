/*
 * Creates the duel's tutorial view and main duel view as remote resources. Each method resolves a
 * theme-specific path, runs the create-resource command with default download settings and the
 * caller's token, and converts the typed result to the view interface. Cancellation or failure
 * comes back inside the returned operation result rather than as an exception from these methods.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
using BB.Features.Pvp.Duel.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Factories {
    internal class PvpDuelViewsFactory : IPvpDuelViewsFactory {
        private readonly IPvpPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public PvpDuelViewsFactory(IPvpPathResolver pathResolver, ICreateResourceCommand createResourceCommand) {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// Both methods differ only in which path the resolver returns and which view type is
        /// requested. A new view kind would follow the same three steps.
        /// </summary>
        public Task<IOperationResult<IPvpTutorialView>> CreateTutorialViewAsync(string themeName, CancellationToken token) {
            return _createResourceCommand
                   .ExecuteAsync<IPvpTutorialView>(_pathResolver.ResolveTutorialViewPath(themeName), DownloadSettings.Default, token)
                   .AsInterfaceAsync<IPvpTutorialView>();
        }

        public Task<IOperationResult<IPvpDuelView>> CreateDuelViewAsync(string themeName, CancellationToken token) {
            return _createResourceCommand
                   .ExecuteAsync<IPvpDuelView>(_pathResolver.ResolveDuelViewPath(themeName), DownloadSettings.Default, token)
                   .AsInterfaceAsync<IPvpDuelView>();
        }
    }
}
