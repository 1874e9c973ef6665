/*
 * Opens the PvP feature from a controller, returning at once if the PvP scene is already open.
 * Otherwise it opens a container scope named after Pvp with the minigame registrations, reserves
 * the feature scene, shows an invisible overlay, and creates a PvpController in a child view
 * context. It then waits for the BlockFeaturedSystem modal state, locks session updates and hands
 * the new controller to AddAndRemoveControllerAsync. Every scope, reservation, overlay, state and
 * lock is a using declaration, so all are released in reverse order when the method ends, early
 * returns included.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.GameStates;
using BB.Features.Pvp.Composition;
using BB.Features.Pvp.Core.Controllers;
using BB.Features.Pvp.Common;
using BB.Features.Communication.User;
using BB.Features.Utils;
using Ioc;
using BB.Commands;
using BB.Utils;
using Monosyne.Utils;
using XLog;

namespace BB.Features.Pvp.Commands
{
    internal class OpenPvpCommand : IOpenPvpCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("OpenPvpCommand");

        private readonly IContainer _container;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IGameStateManager _gameStateManager;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly ISceneHolder _sceneHolder;

        public OpenPvpCommand(
            IContainer container,
            ICreateControllerCommand createControllerCommand,
            IGameStateManager gameStateManager,
            IOverlayFactory overlayFactory,
            ISessionUpdateService sessionUpdateService,
            ISceneHolder sceneHolder)
        {
            _container = container;
            _createControllerCommand = createControllerCommand;
            _gameStateManager = gameStateManager;
            _overlayFactory = overlayFactory;
            _sessionUpdateService = sessionUpdateService;
            _sceneHolder = sceneHolder;
        }

        public async Task ExecuteAsync(ControllerBase controller, PvpData data, PvpOpenSource source,
            IViewContext viewContext, CancellationToken token)
        {
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.Pvp))
            {
                return;
            }

            // The scope name matches the InstancePerMatchingLifetimeScope name in
            // PvpMinigameCompositionModule, so the data context and event aggregator are shared by
            // everything resolved in this scope.
            using var scopeContainer = _container.OpenScope(nameof(Pvp), UpdateScope);
            using var featureSceneReservation = _sceneHolder.OpenFeature(FeatureSceneType.Pvp);
            // A null viewContext falls back to the caller controller's view context.
            viewContext = viewContext ?? controller.ViewContext;
            using var overlay = _overlayFactory.Show(viewContext, OverlaySettings.InvisibleOverlay);
            using var childViewContext = viewContext.CreateChild();

            var createTask = _createControllerCommand.CreateControllerAsync<PvpController, PvpParameters>(new PvpParameters(data, source),
                viewContext: childViewContext,
                container: scopeContainer,
                cancellationToken: token);

            var result = await createTask;

            // The token is checked before IsCancelled so that a result which finished despite
            // cancellation still goes through DisposeIfCompleted.
            if (token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return;
            }

            if (result.IsCancelled)
            {
                Log.Error("Can not create pvp controller.");
                return;
            }

            using var pvpController = result.Result;
            // Its result is a disposable kept until the method returns, and a cancelled token
            // leads to the same dispose-and-return path as above.
            var blockTask = _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, token);

            var result2 = await blockTask;

            if (token.IsCancellationRequested)
            {
                result2.DisposeIfCompleted();
                return;
            }

            if (result2.IsCancelled)
            {
                return;
            }

            using var _ = result2.Result;
            using var __ = LockSessionUpdate();
            // Awaiting here keeps the modal state, session-update lock, controller, overlay and
            // scope alive until AddAndRemoveControllerAsync completes.
            await _createControllerCommand.AddAndRemoveControllerAsync(controller, pvpController, token);
        }

        private static void UpdateScope(ContainerBuilder b)
        {
            new PvpMinigameCompositionModule().Load(b);
        }

        private IDisposable LockSessionUpdate()
        {
            // The lock-then-trigger call starts now, and the returned disposable awaits it if
            // still pending before disposing its result, so the lock is released even when it was
            // acquired only after PvP ended.
            var lockSessionUpdateTask = _sessionUpdateService.LockThenTriggerAsync(CheckUpdatesTriggerSource.Lobby);

            return new DisposableSource(
                async () =>
                {
                    if (!lockSessionUpdateTask.IsCompleted)
                    {
                        await lockSessionUpdateTask;
                    }

                    lockSessionUpdateTask.Result.Dispose();
                });
        }
    }
}
