/*
 * Loads PvP popup views asynchronously from theme-specific resource paths. Each method resolves
 * the path for the given theme and runs the shared create-resource command with default download
 * settings and the caller's cancellation token. It then converts the resulting task into an
 * operation result typed by the requested view interface.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Rules;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Core.Factories
{
    internal class PvpViewsFactory : IPvpViewsFactory
    {
        private readonly IPvpPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public PvpViewsFactory(IPvpPathResolver pathResolver, ICreateResourceCommand createResourceCommand)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// The view interface appears twice, as the ExecuteAsync argument and the AsInterfaceAsync
        /// argument. Both must name the same type, and the same pattern holds in the two methods
        /// below.
        /// </summary>
        public Task<IOperationResult<IPvpPopupView>> CreatePopupViewAsync(string themeName, CancellationToken token)
            => _createResourceCommand.ExecuteAsync<IPvpPopupView>(_pathResolver.ResolveMinigamePopupViewPath(themeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpPopupView>();
        
        public Task<IOperationResult<IPvpWaysToWinPopupView>> CreateWaysToWinPopupViewAsync(string themeName, CancellationToken token)
            => _createResourceCommand.ExecuteAsync<IPvpWaysToWinPopupView>(_pathResolver.ResolveWaysToWinPopupViewPath(themeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpWaysToWinPopupView>();

        public Task<IOperationResult<IPvpRulesPopupView>> CreateRulesPopupViewAsync(string themeName, CancellationToken token)
            => _createResourceCommand.ExecuteAsync<IPvpRulesPopupView>(_pathResolver.ResolveRulesPopupViewPath(themeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpRulesPopupView>();
    }
}
