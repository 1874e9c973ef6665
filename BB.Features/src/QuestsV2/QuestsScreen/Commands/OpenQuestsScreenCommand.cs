/*
 * Opens the quests v2 screen in a child IoC scope while the game sits in a blocking modal state.
 * The command returns at once if the quests scene is already open. Otherwise it waits for the
 * modal state, opens a "Quests.Scope" scope with the screen meta module's registrations, and runs
 * the resolved bootstrapper.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.GameStates;
using BB.Features.QuestsV2.QuestsScreen.Composition;
using BB.Features.Utils;
using Ioc;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    public class OpenQuestsScreenCommand : IOpenQuestsScreenCommand
    {
        private const string QuestsScope = "Quests.Scope";

        private readonly ISceneHolder _sceneHolder;
        private readonly IContainer _parentScope;
        private readonly IGameStateManager _gameStateManager;

        public OpenQuestsScreenCommand(ISceneHolder sceneHolder, IContainer parentScope, IGameStateManager gameStateManager)
        {
            _sceneHolder = sceneHolder;
            _parentScope = parentScope;
            _gameStateManager = gameStateManager;
        }

        public async Task ExecuteAsync(ControllerBase controller, CancellationToken token)
        {
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.Quests))
            {
                return;
            }

            // Waits until the modal BlockFeaturedSystem state can be set. A cancelled wait returns
            // without opening anything.
            var stateOperationResult = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, token);
            if (stateOperationResult.IsCancelled)
            {
                return;
            }

            // The state handle is disposed after the scope, so the modal state lasts until the
            // bootstrapper finishes and its scope is torn down.
            using (stateOperationResult.Result)
            {
                // Registrations from LoadInnerScopeRegistrations exist only inside this scope, and
                // every service it resolves is disposed with it.
                using (var questsScope = _parentScope.OpenScope(QuestsScope, LoadInnerScopeRegistrations))
                {
                    var bootstrapper = questsScope.Resolve<IQuestsScreenBootstrapper>();
                    await bootstrapper.RunAsync(controller, token);
                }
            }
        }

        private static void LoadInnerScopeRegistrations(ContainerBuilder containerBuilder)
        {
            var module = new QuestsScreenMetaModule();
            module.Load(containerBuilder);
        }
    }
}
