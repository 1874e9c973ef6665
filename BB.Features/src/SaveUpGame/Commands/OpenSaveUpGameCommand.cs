/*
 * Opens a save-up game as a child controller and, once that returns, triggers any featured items
 * it produced. Each opening runs through an execution queue and exits early if the save-up scene
 * is already open. Under a scene mark, an invisible overlay, a scope for the game type and a child
 * view context, it creates the controller, takes the modal state that blocks the featured system,
 * locks session updates and runs the controller. The session lock is released after those inner
 * scopes close.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.SaveUpGame.Infrastructure;
using BB.Features.Utils;
using BB.Utils;
using IAsyncDisposable = BB.Utils.IAsyncDisposable;
using Core;
using Ioc;
using XLog;

namespace BB.Features.SaveUpGame.Commands
{
    internal class OpenSaveUpGameCommand : IOpenSaveUpGameCommand, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(OpenSaveUpGameCommand));

        /// <summary>
        /// Every opening runs through this queue, which Dispose releases.
        /// </summary>
        private readonly ExecutionQueue _executionQueue = new ExecutionQueue(1);
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IGameStateManager _gameStateManager;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly ISceneHolder _sceneHolder;
        private readonly Func<IFeaturedTriggeringSystem> _featuredTriggeringSystemFactory;
        private readonly ISaveUpOpenLocalScopeCommand _openLocalScopeCommand;

        public OpenSaveUpGameCommand(
            ICreateControllerCommand createControllerCommand,
            IGameStateManager gameStateManager,
            IOverlayFactory overlayFactory,
            ISessionUpdateService sessionUpdateService,
            ISceneHolder sceneHolder,
            Func<IFeaturedTriggeringSystem> featuredTriggeringSystemFactory,
            ISaveUpOpenLocalScopeCommand openLocalScopeCommand)
        {
            _createControllerCommand = createControllerCommand;
            _gameStateManager = gameStateManager;
            _overlayFactory = overlayFactory;
            _sessionUpdateService = sessionUpdateService;
            _sceneHolder = sceneHolder;
            _featuredTriggeringSystemFactory = featuredTriggeringSystemFactory;
            _openLocalScopeCommand = openLocalScopeCommand;
        }

        public async Task ExecuteAsync(
            ControllerBase controller,
            SaveUpGameType type,
            SaveUpData data,
            SaveUpGameSource source,
            IViewContext viewContext,
            CancellationToken token)
        {
            // There are two result layers: the outer one tells whether the queued work completed,
            // and the inner one whether the save-up controller produced a result.
            var command = await _executionQueue.ExecuteAsync(
                () => ExecuteInternalAsync(controller, type, data, source, viewContext, token),
                token);

            if (command.IsCompleted && !token.IsCancellationRequested)
            {
                var controllerResult = command.Result;
                if (controllerResult.IsCompleted)
                {
                    // Featured follow-ups run in a new child of the view context that was passed
                    // in, or of the controller's own context when none was passed.
                    await (viewContext ?? controller.ViewContext).ExecuteInChildAsync(
                        childViewContext => ProcessControllerResultAsync(controller, controllerResult.Result, childViewContext));
                }
            }
        }

        public void Dispose()
        {
            _executionQueue.Dispose();
        }

        private async Task<IOperationResult<SaveUpControllerResult>> ExecuteInternalAsync(
            ControllerBase controller,
            SaveUpGameType type,
            SaveUpData data,
            SaveUpGameSource source,
            IViewContext viewContext,
            CancellationToken token)
        {
            var result = new OperationResult<SaveUpControllerResult>();

            // A second open while the scene is showing returns the new result without creating
            // anything.
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.SaveUp))
            {
                return result;
            }

            // Keeps the save-up scene marked as open for the whole run, including the session-lock
            // release below.
            using (_sceneHolder.OpenFeature(FeatureSceneType.SaveUp))
            {
                viewContext = viewContext ?? controller.ViewContext;
                IAsyncDisposable lockSessionUpdateAsyncDisposable;
                using (_overlayFactory.Show(viewContext, OverlaySettings.InvisibleOverlay))
                {
                    // The scope for this game type supplies the controller factory and is disposed
                    // when this block ends.
                    using (var localScope = _openLocalScopeCommand.Execute(type))
                    {
                        using (var childViewContext = viewContext.CreateChild())
                        {
                            var controllerCreation = await localScope
                                .Resolve<ISaveUpControllerFactory>()
                                .CreateAsync(data, source, childViewContext, token);

                            // If the token is cancelled, a controller that was created anyway is
                            // disposed before returning.
                            if (token.IsCancellationRequested)
                            {
                                controllerCreation.DisposeIfCompleted();
                                return result;
                            }

                            // A cancelled creation with no cancelled token is treated as a failure
                            // and logged as an error.
                            if (controllerCreation.IsCancelled)
                            {
                                Log.Error($"Can not create save up game controller (type={type}).");
                                return result;
                            }

                            using (var saveUpController = controllerCreation.Result)
                            {
                                // Waits for the modal state that blocks the featured system, and
                                // holds it until the controller finishes.
                                var lockGameState = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, token);
                                if (token.IsCancellationRequested)
                                {
                                    // As with creation, a state lock obtained after cancellation
                                    // is released at once.
                                    lockGameState.DisposeIfCompleted();
                                    return result;
                                }
                                if (lockGameState.IsCancelled)
                                {
                                    return result;
                                }

                                using (lockGameState.Result)
                                {
                                    // Every path that reaches the release below passes through
                                    // this assignment, and the early returns above never take the
                                    // lock.
                                    lockSessionUpdateAsyncDisposable = LockSessionUpdate();

                                    // Runs the save-up controller under the parent controller and
                                    // keeps its result.
                                    result = await _createControllerCommand
                                        .AddAndRemoveControllerAsync<SaveUpControllerResult>(controller, saveUpController, token);
                                }
                            }
                        }
                    }
                }

                // Releases the session lock after the controller, overlay, scope and child context
                // are disposed, while the scene is still marked open.
                await lockSessionUpdateAsyncDisposable.DisposeAsync();
                return result;
            }
        }

        private Task ProcessControllerResultAsync(ControllerBase controller, SaveUpControllerResult controllerResult,
            IViewContext viewContext)
        {
            // Only a non-empty feature list triggers the featured system, which is obtained from
            // the factory here rather than at construction.
            if (!controllerResult.Features.IsNullOrEmpty())
            {
                return _featuredTriggeringSystemFactory.Invoke()
                    .TriggerAsync(controllerResult.Features, controller, viewContext);
            }

            return Task.CompletedTask;
        }

        private IAsyncDisposable LockSessionUpdate()
        {
            // The lock request starts at once. The returned disposable awaits it and disposes the
            // lock it yields, so releasing waits until the lock has actually been taken.
            var lockTask = _sessionUpdateService.LockThenTriggerAsync(CheckUpdatesTriggerSource.Lobby);
            return new AsyncDisposable(async () =>
                (await lockTask).Dispose());
        }
    }
}
