/*
 * Builds the ball panel's views and its UI config for a theme. Each method asks the path resolver
 * for a theme-specific path, then passes it to the resource command or the config loader. Ball
 * views go through a ViewFactoryFlow, while the panel view comes straight from the resource
 * command, and no state is kept between calls.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Duel.Modules.BallPanel.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.ResourceConfig;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.BallPanel {

    internal class PvpBallPanelViewsFactory : IPvpBallPanelViewsFactory {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPvpPathResolver _pathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;

        public PvpBallPanelViewsFactory(ICreateResourceCommand createResourceCommand, IPvpPathResolver pathResolver, IResourceConfigLoader resourceConfigLoader) {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _resourceConfigLoader = resourceConfigLoader;
        }

        /// <summary>
        /// The number is applied only after the view resource has been created.
        /// </summary>
        public Task<IOperationResult<IPvpBallView>> CreateBallViewAsync(string themeName, int ballNumber,
            CancellationToken token) {
            // The path is resolved inside the lambda, so it runs only when RunAsync starts the
            // flow. The label text names the ball number for this creation.
            return new ViewFactoryFlow<IPvpBallView>(async () => {
                    var path = _pathResolver.ResolvePvpBallViewPath(themeName);
                    return await _createResourceCommand
                        .ExecuteAsync<IPvpBallView>(path, DownloadSettings.Default, token).AsInterfaceAsync();
                }, token, $"Create ball view with number {ballNumber}")
                .WithVoid(x => { x.SetNumber(ballNumber); })
                .RunAsync();
        }

        /// <summary>
        /// Unlike ball views, the command's result is returned as it is, with no flow wrapper,
        /// label or extra setup step.
        /// </summary>
        public async Task<IOperationResult<IPvpBallPanelView>> CreateBallPanelViewAsync(string themeName, CancellationToken token) {
            var path = _pathResolver.ResolvePvpBallPanelViewPath(themeName);
            return await _createResourceCommand
                .ExecuteAsync<IPvpBallPanelView>(path, DownloadSettings.Default, token).AsInterfaceAsync();
        }

        /// <summary>
        /// Falls back to PvpBallPanelUiConfig.Default rather than failing when the theme config is
        /// missing.
        /// </summary>
        public async Task<PvpBallPanelUiConfig> LoadConfigAsync(string themeName, CancellationToken token) {
            // The panel config is looked up under the theme's duel config path, not under a path
            // of its own.
            var bundleId = _pathResolver.ResolveDuelConfigPath(themeName);
            var config =
                await _resourceConfigLoader.GetConfigOrDefaultAsync(bundleId, PvpBallPanelUiConfig.Default,
                    token);
            return config;
        }
    }
}
