/*
 * Opens the teams feature scene and creates its TeamsNavigationController under a modal game
 * state. If the scene is already open it returns at once, which keeps the feature from opening
 * twice. Otherwise it marks the scene as open and waits for the BlockFeaturedSystem modal state.
 * It then creates the controller and releases the modal state and the scene handle in reverse
 * order. Loading is monitored only when the navigation targets the main popup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.GameStates;
using BB.Features.LoadingMonitoring;
using BB.Features.Teams.Common.Controllers;
using BB.Features.Teams.Common.Models;
using BB.Features.Utils;
using Core;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Common.Commands {
    public class OpenTeamsCommand : IOpenTeamsCommand {
        private readonly ISceneHolder _sceneHolder;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IGameStateManager _gameStateManager;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenTeamsCommand(ISceneHolder sceneHolder, 
                ICreateControllerCommand createControllerCommand,
                IGameStateManager gameStateManager,
                LoadingMonitoringEventAggregator loadingMonitoringEventAggregator) {
            _sceneHolder = sceneHolder;
            _createControllerCommand = createControllerCommand;
            _gameStateManager = gameStateManager;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public async Task ExecuteAsync(ControllerBase controller, TeamNavigationModel navigationModel, IViewContext viewContext, ContainerNode canvas, CancellationToken token) {
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.Teams))
                return;
            
            // NullDisposable lets the using statement below run the same way whether or not
            // monitoring wraps the opening.
            var wrapOpenFeatureDisposable = Disposable.NullDisposable;
            if (navigationModel.Type == TeamNavigationType.MainPopup) {
                wrapOpenFeatureDisposable = FeaturesLoadingMonitoringHelper.WrapFeatureOpening("teams", _loadingMonitoringEventAggregator);
            }
            using(wrapOpenFeatureDisposable)
            using (_sceneHolder.OpenFeature(FeatureSceneType.Teams)) {
                var openOperation = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, token);
                // Leaving here still disposes the scene handle and the monitoring wrapper through
                // the enclosing using statements.
                if (openOperation.IsCancelled || token.IsCancellationRequested) return;

                // Disposing the result releases the modal state after controller creation finishes
                // or fails.
                using (openOperation.Result) {
                    await _createControllerCommand.CreateAndAddControllerAsync<TeamsNavigationController, TeamNavigationModel, Unit>(controller, navigationModel, null, null, viewContext, canvas, null, token);
                }
            }
        }
    }
}
