/*
 * Decides which first-time map and lobby tutorial pieces to run, and runs them. Each public Try
 * method first checks a step or feature flag on the info facade or the tutorial facade, and does
 * nothing when that check fails. Tutorial controllers are created under the calling controller
 * through the create-controller command. The lobby and powerup widget tutorials first move the
 * game state manager into the Tutorial state. The daily bonus waits for the map's first rendered
 * frame, and the remaining methods only send an impression or drive the boost tooltip. The service
 * keeps no state of its own between calls.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map;
using BB.App.Map.Animations;
using BB.Commands;
using BB.Controllers;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Commands;
using BB.Features.DailyBonus.Controllers;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.BoostTooltip;
using BB.Features.Ftue.Infrastructure;
using BB.Features.GameStates;
using BB.Features.Stars.Models;
using BB.Features.Tutorial;
using Core;

namespace BB.App.Tutorial.BingoMap.Ftue
{
    internal class FtueMapLobbyFlowService : IFtueMapLobbyFlowService
    {
        private readonly IFtueInfoFacade _infoFacade;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IGameStateManager _gameStateManager;
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly IOpenDailyBonusCommand _openDailyBonusCommand;
        private readonly IUnlockAnimationDataCollector _unlockAnimationDataCollector;
        private readonly IFtueSettings _settings;
        private readonly IFtueAnalytics _analytics;
        private readonly IFtueBoostTooltipManager _boostTooltipManager;
        private readonly ITutorialFacade _tutorialFacade;
        private readonly IMapFirstFrameTask _mapFirstFrameTask;

        public FtueMapLobbyFlowService(
            IFtueInfoFacade infoFacade, 
            ICreateControllerCommand createControllerCommand, 
            IGameStateManager gameStateManager, 
            IDailyBonusFacade dailyBonusFacade, 
            IOpenDailyBonusCommand openDailyBonusCommand, 
            IUnlockAnimationDataCollector unlockAnimationDataCollector, 
            IFtueSettings settings, 
            IFtueAnalytics analytics, 
            IFtueBoostTooltipManager boostTooltipManager, 
            ITutorialFacade tutorialFacade, 
            IMapFirstFrameTask mapFirstFrameTask)
        {
            _infoFacade = infoFacade;
            _createControllerCommand = createControllerCommand;
            _gameStateManager = gameStateManager;
            _dailyBonusFacade = dailyBonusFacade;
            _openDailyBonusCommand = openDailyBonusCommand;
            _unlockAnimationDataCollector = unlockAnimationDataCollector;
            _settings = settings;
            _analytics = analytics;
            _boostTooltipManager = boostTooltipManager;
            _tutorialFacade = tutorialFacade;
            _mapFirstFrameTask = mapFirstFrameTask;
        }

        /// <summary>
        /// When MapHelpBuildings is not available, this returns an already completed task with an
        /// empty result and leaves the game state untouched. Otherwise the whole tutorial run is
        /// handed to StartMapTutorialAsync.
        /// </summary>
        public Task<OperationResult<TutorialResult>> TryStartMapTutorialAsync(ControllerBase controller, IViewContext viewContext, Monosyne.Scene.V3.ContainerNode canvas, CancellationToken token)
        {
            if (!_infoFacade.IsStepAvailable(FtueTutorialStep.MapHelpBuildings))
            {
                return Task.FromResult(new OperationResult<TutorialResult>());
            }

            return StartMapTutorialAsync(controller, viewContext, canvas, token);
        }

        public async Task TryStartMapPowerupWidgetTutorialAsync(ControllerBase controller, IViewContext viewContext, Monosyne.Scene.V3.ContainerNode canvas, CancellationToken token)
        {
            if (_infoFacade.IsStepAvailable(FtueTutorialStep.MapTutorialHintPowerupWidget))
            {
                // This switches to the Tutorial state as a modal state, unlike
                // StartMapTutorialAsync, which sets the current state. When the wait does not
                // complete, no tutorial is shown.
                var result = await _gameStateManager.WaitAndSetModalStateAsync(GameState.Tutorial, token);
                if (result.IsCompleted)
                {
                    // The disposable from the state switch is held until the tutorial controller's
                    // task finishes, and is disposed after it.
                    using (result.Result)
                    {
                        await _createControllerCommand.CreateAndAddControllerAsync<FtueMapTutorialController<FtueMapPowerupWidgetTutorialStepsFactory>, TutorialResult>(controller, null, null, viewContext, canvas, null, token);
                    }
                }
            }
        }

        public async Task TryOpenDailyBonusAsync(ControllerBase controller)
        {
            // The daily bonus opens only when its auto-open switch is on and a bonus is ready.
            if (_infoFacade.IsFeatureEnabled(FtueSwitchableFeature.DailyBonusAutoOpen) && _dailyBonusFacade.DailyBonus.Ready)
            {
                // The popup is opened only after the map has rendered its first frame.
                await _mapFirstFrameTask.FirstFrameRendered;
                // The controller can be stopped while the first-frame wait is pending, so its stop
                // token is checked before anything is opened on it.
                if (controller.StopToken.IsCancellationRequested)
                {
                    return;
                }

                await _openDailyBonusCommand.ExecuteAsync(controller, "AppLaunchAction", null, DailyBonusPopupControllerFlowType.Normal, false);
            }
        }

        /// <summary>
        /// This runs only once MapHelpBuildings is no longer available and
        /// FirstMilestoneNotCompleted is. It returns true after the milestone tutorial controller
        /// has finished, and false when nothing ran. Unlike the other tutorials, it changes no game
        /// state.
        /// </summary>
        public async Task<bool> TryStartMapFirstMilestoneTutorialAsync(ControllerBase controller, IViewContext viewContext, Monosyne.Scene.V3.ContainerNode canvas, CancellationToken token)
        {
            if (!_infoFacade.IsStepAvailable(FtueTutorialStep.MapHelpBuildings) && _infoFacade.IsStepAvailable(FtueTutorialStep.FirstMilestoneNotCompleted))
            {
                await _createControllerCommand.CreateAndAddControllerAsync<FtueMapTutorialController<FtueMapTutorialFirstMilestoneNotCompletedStepsFactory>, TutorialResult>(controller, token: token, viewContext: viewContext, canvas: canvas);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The impression is sent only while MapHelpBuildings is still available, and only when the
        /// collected unlock animation data holds a city-unlock reward for the tutorial city id from
        /// settings. Any stops at the first matching entry.
        /// </summary>
        public void TryInstrumentCityUnlockedAnimation()
        {
            if (_infoFacade.IsStepAvailable(FtueTutorialStep.MapHelpBuildings) 
                && _unlockAnimationDataCollector.Data.Any(d=>d.RewardType==BB.Features.Models.Rewards.RewardType.UnlockCity && d.CityId == _settings.BcsTutorialCityId))
            {
                _analytics.SendNewYorkUnlockAnimationImpression();
            }
        }

        /// <summary>
        /// This checks the tutorial facade's CityCompleted step, not the info facade. The boost
        /// tooltip manager is activated before it is asked to report an expired boost.
        /// </summary>
        public void TryShowFirstTimeExpiredTooltip()
        {
            if (!_tutorialFacade.IsStepCompleted(Constants.BingoMap.FtueTutorialStep.CityCompleted))
            {
                _boostTooltipManager.Activate();
                _boostTooltipManager.TryNotifyBoostExpired();
            }
        }

        private async Task<OperationResult<TutorialResult>> StartMapTutorialAsync(ControllerBase controller, IViewContext viewContext, Monosyne.Scene.V3.ContainerNode canvas, CancellationToken token)
        {
            var stateResult = await _gameStateManager.WaitAndSetCurrentStateAsync(GameState.Tutorial, token);
            // Both the state wait's cancelled result and the token are checked. A token cancelled
            // after the state was set still yields an empty result instead of a tutorial.
            if (stateResult.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<TutorialResult>();
            }

            return await _createControllerCommand.CreateAndAddControllerAsync<FtueMapTutorialController<FtueMapTutorialLobbyStepsFactory>, TutorialResult>(controller, null, null, viewContext, canvas, null, token);
        }
    }
}
