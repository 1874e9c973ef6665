/*
 * Opens the chef feature popup as a child controller and turns the way it closed into follow-up
 * work. ExecuteAsync wraps the shared ExecuteInternalAsync in a loading-monitoring service. It
 * then runs any returned command and raises a pantry-pass event if a reward is ready, while
 * ExecuteAsStandaloneFeatureAsync hands the command back unexecuted. ExecuteInternalAsync marks
 * the chef scene opened, then holds a modal game state, a session-update lock and a child IoC
 * scope built from chef modules while it awaits the controller's result. Its finally block always
 * marks the scene closed. Only a completed run whose parent was not stopped raises the closed
 * event, builds the follow-up command and triggers maintenance or closed notices.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Monitoring;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.External;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Utils;
using Ioc;
using BB.Features.LoadingMonitoring;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.V3;
using BB.Utils;
using Monosyne.Utils;
using XLog;

namespace BB.Features.Chef.Popup
{
    [UsedImplicitly]
    internal class OpenChefCommand : IOpenChefCommand
    {
        /// <summary>
        /// Used only to log an unsupported chef id when opening throws ArgumentOutOfRangeException.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(OpenChefCommand));

        private readonly IContainer _container;
        private readonly IGameStateManager _gameStateManager;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ISceneHolder _sceneHolder;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefEventDispatcher _chefEventDispatcher;
        /// <summary>
        /// Builds the command run after the chef closes, from the link's chef id and the close
        /// result the controller returned.
        /// </summary>
        private readonly Func<int, CloseChefControllerResult, IChefProcessCloseCommand> _chefAfterCloseCommandFactory;
        private readonly IChefRootModulesFactory _modulesFactory;
        /// <summary>
        /// Creates a monitoring service per opening type; ExecuteAsync always asks for RegularPopup
        /// and disposes it as soon as the internal call returns.
        /// </summary>
        private readonly Func<ChefOpeningType, IChefLoadingMonitoringService> _loadingMonitoringServiceFactory;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenChefCommand(
            IContainer container,
            IGameStateManager gameStateManager,
            ICreateControllerCommand createControllerCommand,
            ISceneHolder sceneHolder,
            ISessionUpdateService sessionUpdateService,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            FeaturedDockEventAggregator featuredDockEventAggregator,
            IRewardsManager rewardsManager,
            IChefEventDispatcher chefEventDispatcher,
            Func<int, CloseChefControllerResult, IChefProcessCloseCommand> chefAfterCloseCommandFactory,
            IChefRootModulesFactory modulesFactory,
            Func<ChefOpeningType, IChefLoadingMonitoringService> loadingMonitoringServiceFactory,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _container = container;
            _gameStateManager = gameStateManager;
            _createControllerCommand = createControllerCommand;
            _sceneHolder = sceneHolder;
            _sessionUpdateService = sessionUpdateService;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _featuredDockEventAggregator = featuredDockEventAggregator;
            _rewardsManager = rewardsManager;
            _chefEventDispatcher = chefEventDispatcher;
            _chefAfterCloseCommandFactory = chefAfterCloseCommandFactory;
            _modulesFactory = modulesFactory;
            _loadingMonitoringServiceFactory = loadingMonitoringServiceFactory;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        /// <summary>
        /// That method should only be used by FeaturedTriggerDock, It is created in order to solve situation when we need to trigger FDT
        /// Event after we close the chef and if we trigger it "manually" it will be right after chef command has executed but our promise will be resolved after controllers stc
        /// </summary>
        public Task<IControllerCommand> ExecuteAsStandaloneFeatureAsync(ControllerBase controller, ChefLinkAction linkAction, ChefOpenSource source,
            IViewContext viewContext = null)
        {
            // Skips the loading-monitoring service and the pantry-pass check that ExecuteAsync
            // adds; a null result means either nothing was opened or there is no follow-up to run.
            return ExecuteInternalAsync(controller, linkAction, source, viewContext);
        }

        public Task ExecuteAsync(ControllerBase controller, int id, ChefOpenSource source, IViewContext viewContext = null)
        {
            // Opens the restaurant for the given id, passing -1 for both numeric fields, default
            // functionality and Unknown for both tab types.
            var actionLink = new ChefLinkAction(ChefLink.OpenRestaurant, id, -1, -1, FunctionalityType.Default, ChefLeaderBoardTabType.Unknown, BannersPanelTabType.Unknown);
            return ExecuteAsync(controller, actionLink, source, viewContext);
        }

        public async Task ExecuteAsync(ControllerBase controller, ChefLinkAction linkAction, ChefOpenSource source, IViewContext viewContext = null)
        {
            IControllerCommand command;
            // The awaited internal call only returns once the chef controller has produced its
            // result, so monitoring spans the whole visit, not just loading.
            using (var loadingMonitoringService = _loadingMonitoringServiceFactory(ChefOpeningType.RegularPopup))
            {
                loadingMonitoringService.Start();
                command = await ExecuteInternalAsync(controller, linkAction, source, viewContext);
            }

            // Null when the chef was already open, the state wait was cancelled, the parent was
            // stopped, or the controller did not return a CloseChefControllerResult.
            if (command != null)
            {
                await command.ExecuteAsync(controller);

                // Checked only after the follow-up command has finished, so rewards granted by
                // that command are counted.
                if (_rewardsManager.List().Any(r => r.IsPantryPassBenefitReady()))
                {
                    _chefEventDispatcher.DispatchPantryPassBenefitReady();
                }
            }
        }

        private async Task<IControllerCommand> ExecuteInternalAsync(ControllerBase controller, ChefLinkAction linkAction, ChefOpenSource source, IViewContext viewContext)
        {
            // Re-entrancy guard: a second call never creates another chef controller; a golden
            // pantry link is forwarded to the open chef as an event and nothing is returned.
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.Chef))
            {
                if (linkAction.Link == ChefLink.OpenGoldenPantry)
                {
                    _chefEventDispatcher.DispatchOpenPantryPass();
                }

                return null;
            }

            // Starts as a not-completed result, so the finally block skips all close handling when
            // opening throws, is cancelled or returns early.
            var createChefControllerResult = new OperationResult<ChefControllerResult>();
            // The parent's stop token cancels the modal-state wait and, once checked in finally,
            // suppresses close events if the parent was stopped meanwhile.
            var stopToken = controller.StopToken;
            IControllerCommand result = null;
            try
            {
                try
                {
                    // Set before the first await so a concurrent call hits the guard above; the
                    // finally block clears it on every path, including the cancelled return.
                    _sceneHolder.SetFeatureOpened(FeatureSceneType.Chef);

                    OperationResult<IDisposable> waitAndSetState;

                    // Opening the golden pantry while the game state is already locked skips the
                    // modal-state wait; a no-op disposable keeps the using block below the same
                    // for both branches.
                    if (linkAction.Link == ChefLink.OpenGoldenPantry && _gameStateManager.IsLocked)
                    {
                        waitAndSetState = new OperationResult<IDisposable>(Core.Utils.Disposable.NullDisposable);
                    }
                    else
                    {
                        waitAndSetState = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, stopToken);
                    }

                    // Returns before any scope or controller is created; finally still runs, but
                    // createChefControllerResult is not completed, so no close events fire.
                    if (waitAndSetState.IsCancelled)
                    {
                        return null;
                    }

                    // These are disposed in reverse order once the controller returns: child
                    // scope, session-update lock, loading wrapper, then the modal state.
                    using (waitAndSetState.Result)
                    using (FeaturesLoadingMonitoringHelper
                        .WrapFeatureOpening("chef",
                            _loadingMonitoringEventAggregator))
                    using (LockSessionUpdate())
                    using (var container = _container.OpenScope("Chef", builder => UpdateInnerScope(builder, linkAction)))
                    {
                        // CancellationToken.None means the parent's stop token does not cancel
                        // controller creation; it is only checked afterwards in finally.
                        createChefControllerResult = await _createControllerCommand.CreateAndAddControllerAsync<ChefController, ChefControllerParameters, ChefControllerResult>(
                                controller,
                                new ChefControllerParameters(linkAction, source),
                                null,
                                null,
                                viewContext,
                                null,
                                container,
                                CancellationToken.None,
                                overlaySettings: OverlaySettings.SpinnerWithFadeOverlay);
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // The exception is swallowed after logging, so result stays null and the
                    // finally block still releases the scene flag.
                    Log.Error($"Client doesn't support chef {linkAction.ChefId}");
                }
            }
            finally
            {
                _sceneHolder.SetFeatureClosed(FeatureSceneType.Chef);

                // Example: the chef returned ChefIsClosed and the parent is still running, so the
                // closed event fires and the ChefIsClosed trigger is awaited below.
                if (createChefControllerResult.IsCompleted && !stopToken.IsCancellationRequested)
                {
                    _featuredDockEventAggregator.FeatureIsClosed.Raise(ItemType.Chef);
                    var chefControllerResult = createChefControllerResult.Result;

                    // Only a CloseChefControllerResult yields a follow-up command; any other
                    // result leaves result null.
                    if (createChefControllerResult.Result is CloseChefControllerResult closeChefControllerResult)
                    {
                        result = _chefAfterCloseCommandFactory(linkAction.ChefId, closeChefControllerResult);
                    }

                    // Maintenance is checked first, so at most one of the two triggers runs; both
                    // are awaited inside finally, delaying the method's return until they finish.
                    if (chefControllerResult.In(ChefControllerResult.ChefUnderMaintenance))
                    {
                        await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.ChefUnderMaintenance, controller);
                    }
                    else if (chefControllerResult.In(ChefControllerResult.ChefIsClosed))
                    {
                        await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.ChefIsClosed, controller);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Starts taking the lock without awaiting it, so controller creation is not delayed; on
        /// dispose the returned object awaits the pending lock and then releases it.
        /// </summary>
        private IDisposable LockSessionUpdate()
        {
            var lockSessionUpdateTask = _sessionUpdateService.LockThenTriggerAsync(CheckUpdatesTriggerSource.Lobby);
            return new DisposableSource(async () =>
            {
                if (!lockSessionUpdateTask.IsCompleted)
                {
                    await lockSessionUpdateTask;
                }

                lockSessionUpdateTask.Result.Dispose();
            });
        }

        /// <summary>
        /// Builds the chef session from the link's chef id and functionality, and lets each meta
        /// module returned for it register into the child scope's builder.
        /// </summary>
        private void UpdateInnerScope(ContainerBuilder builder, ChefLinkAction linkAction)
        {
            _modulesFactory.CreateMeta(new Domain.Sessions.ChefSession(linkAction.ChefId, linkAction.Functionality))
                .ForEach(module => module.Load(builder));
        }
    }
}
