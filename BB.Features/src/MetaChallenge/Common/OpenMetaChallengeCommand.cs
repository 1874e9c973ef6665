/*
 * Opens a meta challenge. It refuses a second concurrent open, takes a modal game state, opens a
 * scoped container and starts a session-update lock. It then shows a spinner while the factory
 * builds the controller, attaches that controller as a child and awaits its boolean result.
 * Teardown runs in reverse, and the opened flag is cleared on every exit path.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.GameStates;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.Utils;
using Core;
using Ioc;
using JetBrains.Annotations;
using XLog;

namespace BB.Features.MetaChallenge.Common
{
    public class OpenMetaChallengeCommand : IOpenMetaChallengeCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(OpenMetaChallengeCommand));

        private readonly IContainer _container;
        private readonly IMetaChallengeControllerFactory _metaChallengeControllerFactory;
        private readonly ISceneHolder _sceneHolder;
        private readonly IGameStateManager _gameStateManager;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ISessionUpdateService _sessionUpdateService;

        public OpenMetaChallengeCommand(IContainer container,
            IMetaChallengeControllerFactory metaChallengeControllerFactory,
            ISceneHolder sceneHolder,
            IGameStateManager gameStateManager,
            IOverlayFactory overlayFactory,
            ISessionUpdateService sessionUpdateService)
        {
            _container = container;
            _metaChallengeControllerFactory = metaChallengeControllerFactory;
            _sceneHolder = sceneHolder;
            _gameStateManager = gameStateManager;
            _overlayFactory = overlayFactory;
            _sessionUpdateService = sessionUpdateService;
        }

        public async Task<bool> ExecuteAsync(ControllerBase controller, int metaChallengeId, MetaChallengeType type, OpenMetaChallengeSource source, IViewContext viewContext = null)
        {
            // If the scene is already open, the call returns false and changes no state.
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.MetaChallenge))
            {
                return false;
            }

            // The flag is set before the first await, so a concurrent call sees it. The outer
            // finally clears it on success, cancellation and exceptions alike.
            _sceneHolder.SetFeatureOpened(FeatureSceneType.MetaChallenge);
            try
            {
                // Waits until the modal state can be taken. If the controller's stop token cancels
                // the wait, the call returns false.
                var feedBackResult = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, controller.StopToken);
                if (feedBackResult.IsCancelled)
                {
                    return false;
                }

                // Disposing the result releases the modal state. The scope bounds everything
                // created for this challenge, and both are released after the child controller
                // finishes.
                using (feedBackResult.Result)
                using (var container = _container.OpenScope(nameof(MetaChallenge)))
                {
                    // The lock task is started but not awaited here, so opening runs alongside it.
                    // The finally below awaits it if needed and disposes its result, so the lock
                    // is released even when opening throws.
                    var lockSessionUpdateTask = _sessionUpdateService.LockThenTriggerAsync(CheckUpdatesTriggerSource.Lobby);
                    var parameters = new MetaChallengeParameters(metaChallengeId, source);
                    
                    bool succeeded;
                    try
                    {
                        // When the caller passed no view context, the parent controller's own
                        // context is used.
                        succeeded = await OpenChallengeMiniGameAsync(controller, type, parameters, viewContext ?? controller.ViewContext, container);
                    }
                    finally
                    {
                        if (!lockSessionUpdateTask.IsCompleted)
                        {
                            await lockSessionUpdateTask;
                        }
                    
                        lockSessionUpdateTask.Result.Dispose();
                    }
                    
                    return succeeded;
                }
            }
            finally
            {
                _sceneHolder.SetFeatureClosed(FeatureSceneType.MetaChallenge);
            }
        }
        
        private async Task<bool> OpenChallengeMiniGameAsync(ControllerBase controller, MetaChallengeType type, MetaChallengeParameters parameters, IViewContext viewContext, IContainer container)
        {
            // The overlay stays up for the whole block, including while the child controller's
            // result is awaited, and is removed when the block exits.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var metachallengeControllerOperation = await _metaChallengeControllerFactory.CreateAsync(type, parameters, viewContext, container, controller.StopToken);
                // An operation that did not complete means no controller exists. That case is
                // logged and falls through to returning false.
                if (metachallengeControllerOperation.IsCompleted)
                {
                    var metachallengeController = metachallengeControllerOperation.Result;
                    controller.AddController(metachallengeController);
                    try
                    {
                        // Cancelling the child is caught and ignored, so that path also ends in
                        // the false below.
                        return await metachallengeController.Result;
                    }
                    catch (System.OperationCanceledException)
                    {
                    }
                    finally
                    {
                        // The child is detached whether it returned, was cancelled or threw.
                        controller.RemoveController(metachallengeController, true);
                    }
                }
                else
                {
                    Log.Error($"Controller for metachallenge type '{type}' hasn't been created.");
                }
            }

            return false;
        }
    }
}
