/*
 * Routes each step action of a roll result to the handler that plays it on an adventure minigame.
 * The constructor passes the eight handlers shared with other dice modes to
 * StepsActionProcessorBase and keeps the nine adventure-only handlers in fields. ProcessAsync
 * reads the controller's stop token, view context and view once, then tries the adventure cases in
 * order. Any action that none of these cases claims goes to the base implementation. Every handler
 * gets the same five arguments, and its task is returned as is, so the caller's await covers that
 * step's whole animation.
 */
using System.Threading.Tasks;
using BB.Features.Dice.Adventure.Actions.ChangeConfiguration;
using BB.Features.Dice.Adventure.Actions.CollectEventRewards;
using BB.Features.Dice.Adventure.Actions.CompleteEvent;
using BB.Features.Dice.Adventure.Actions.CompleteMission;
using BB.Features.Dice.Adventure.Actions.UpdateProgress;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Actions.CollectDicePoints;
using BB.Features.Dice.Common.Actions.CollectMissionRewards;
using BB.Features.Dice.Common.Actions.CollectTileRewards;
using BB.Features.Dice.Common.Actions.DoubleDice;
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Actions.SideMission;
using BB.Features.Dice.Common.Actions.SurpriseBox;
using BB.Features.Dice.Common.Actions.UpdateRolls;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.GetData.Adventure;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Controllers;

namespace BB.Features.Dice.Adventure.Actions
{
    /// <summary>
    /// ProcessAsync returns from the first matching case, so each action goes either to one
    /// adventure handler here or to the base path, never to both.
    /// </summary>
    internal class AdventureStepsActionProcessor : StepsActionProcessorBase
    {
        /// <summary>
        /// Serves two kinds of action: ChangeConfigurationStepActionModel and
        /// ChangeBoardStepActionModel, both typed with AdventureConfigurationModel.
        /// </summary>
        private readonly IAdventureChangeConfigurationActionHandler _changeConfigurationActionHandler;

        private readonly IAdventureCollectEventRewardsActionHandler _collectEventRewardsActionHandler;
        private readonly IAdventureIncreaseProgressActionHandler _increaseProgressActionHandler;
        private readonly IAdventureDecreaseProgressActionHandler _decreaseProgressActionHandler;
        private readonly IAdventureCompleteMissionActionHandler _completeMissionActionHandler;
        private readonly IUpdateSideMissionProgressActionHandler _updateSideMissionProgressActionHandler;
        private readonly ICompleteSideMissionActionHandler _completeSideMissionActionHandler;
        private readonly IAdventureCompleteEventActionHandler _completeEventActionHandler;
        private readonly ICollectMissionRewardsActionHandler _collectMissionRewardsActionHandler;

        /// <summary>
        /// The parameter order differs from the base call. Double dice, roll updates, movement,
        /// start and stop extra roll, surprise box, tile rewards and dice points go to the base;
        /// the other nine are stored below.
        /// </summary>
        public AdventureStepsActionProcessor(
            ICollectMissionRewardsActionHandler collectMissionRewardsActionHandler,
            ICollectDoubleDiceActionHandler collectDoubleDiceActionHandler,
            IUpdateRollsStepActionHandler updateRollsStepActionHandler,
            IMovementActionHandler movementActionHandler,
            IStartExtraRollActionHandler startExtraRollActionHandler,
            IStopExtraRollActionHandler stopExtraRollActionHandler,
            IAdventureChangeConfigurationActionHandler changeConfigurationActionHandler,
            IAdventureCollectEventRewardsActionHandler collectEventRewardsActionHandler,
            IAdventureIncreaseProgressActionHandler increaseProgressActionHandler,
            IAdventureDecreaseProgressActionHandler decreaseProgressActionHandler,
            ICollectDicePointsActionHandler collectDicePointsActionHandler,
            ICollectTileRewardsActionHandler collectTileRewardsActionHandler,
            IAdventureCompleteMissionActionHandler completeMissionActionHandler,
            IUpdateSideMissionProgressActionHandler updateSideMissionProgressActionHandler,
            ICompleteSideMissionActionHandler completeSideMissionActionHandler,
            IAdventureCompleteEventActionHandler completeEventActionHandler,
            ICollectSurpriseBoxActionHandler collectSurpriseBoxActionHandler) : base(
            collectDoubleDiceActionHandler,
            updateRollsStepActionHandler,
            movementActionHandler,
            startExtraRollActionHandler,
            stopExtraRollActionHandler,
            collectSurpriseBoxActionHandler,
            collectTileRewardsActionHandler,
            collectDicePointsActionHandler)
        {
            _changeConfigurationActionHandler = changeConfigurationActionHandler;
            _increaseProgressActionHandler = increaseProgressActionHandler;
            _collectEventRewardsActionHandler = collectEventRewardsActionHandler;
            _decreaseProgressActionHandler = decreaseProgressActionHandler;
            _completeMissionActionHandler = completeMissionActionHandler;
            _updateSideMissionProgressActionHandler = updateSideMissionProgressActionHandler;
            _completeSideMissionActionHandler = completeSideMissionActionHandler;
            _completeEventActionHandler = completeEventActionHandler;
            _collectMissionRewardsActionHandler = collectMissionRewardsActionHandler;
        }

        /// <summary>
        /// The method is not async, so the chosen handler's task is returned directly. An exception
        /// from the cast below is thrown straight to the caller instead of being stored in a task.
        /// </summary>
        public override Task ProcessAsync(DiceMinigameControllerBase controller, StepActionModel action)
        {
            var token = controller.StopToken;
            var viewContext = controller.ViewContext;
            // The cast runs before the switch for every action, including those that fall through
            // to the base. The controller's View must therefore implement IAdventureMinigameView,
            // or an InvalidCastException is thrown.
            var view = (IAdventureMinigameView)controller.View;

            // Cases are tried from top to bottom, and the class-based cases come first. An action
            // whose Type is CompleteMission but whose class matches an earlier case goes to that
            // earlier handler.
            switch (action)
            {
                case CompleteEventStepActionModel completeEventAction:
                    return _completeEventActionHandler.HandleAsync(completeEventAction, view, controller, viewContext, token);
                case ChangeConfigurationStepActionModel<AdventureConfigurationModel> changeConfigurationAction:
                    return _changeConfigurationActionHandler.HandleAsync(changeConfigurationAction, view, controller, viewContext, token);
                // A board change goes to the same handler as a configuration change.
                case ChangeBoardStepActionModel<AdventureConfigurationModel> changeBoardAction:
                    return _changeConfigurationActionHandler.HandleAsync(changeBoardAction, view, controller, viewContext, token);
                case CollectEventRewardsStepActionModel collectEventRewardsAction:
                    return _collectEventRewardsActionHandler.HandleAsync(collectEventRewardsAction, view, controller, viewContext, token);
                // These generic patterns match only the closed types built on
                // AdventureProgressModel. A progress action over any other model type falls
                // through to the base.
                case IncreaseProgressStepActionModel<AdventureProgressModel> increaseProgressAction:
                    return _increaseProgressActionHandler.HandleAsync(increaseProgressAction, view, controller, viewContext, token);
                case DecreaseProgressStepActionModel<AdventureProgressModel> decreaseProgressAction:
                    return _decreaseProgressActionHandler.HandleAsync(decreaseProgressAction, view, controller, viewContext, token);
                case UpdateSideMissionProgressStepActionModel updateSideMissionProgressAction:
                    return _updateSideMissionProgressActionHandler.HandleAsync(updateSideMissionProgressAction, view, controller, viewContext, token);
                case CompleteSideMissionStepActionModel completeSideMissionAction:
                    return _completeSideMissionActionHandler.HandleAsync(completeSideMissionAction, view, controller, viewContext, token);
                case CollectMissionRewardsStepActionModel collectMissionRewardsAction:
                    return _collectMissionRewardsActionHandler.HandleAsync(collectMissionRewardsAction, view, controller, viewContext, token);
                // Matched by its Type property, not by its class, so any non-null StepActionModel
                // with this type reaches the mission handler as a plain StepActionModel.
                case { Type: StepActionType.CompleteMission } completeMissionAction:
                    return _completeMissionActionHandler.HandleAsync(completeMissionAction, view, controller, viewContext, token);
            }

            // No pattern above matches null, so a null action also ends up here along with every
            // unclaimed action.
            return base.ProcessAsync(controller, action);
        }
    }
}
