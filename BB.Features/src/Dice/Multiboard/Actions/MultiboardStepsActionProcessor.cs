/*
 * Routes each step action of a roll to a handler. Actions specific to the multiboard minigame go
 * to the ten handlers held here, and every other action goes to the base processor. The base
 * processor holds eight handlers for steps shared by other boards. Each multiboard handler gets
 * the same multiboard view, controller, view context and stop token, and its task is returned as
 * the task for that step.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Actions.CollectDicePoints;
using BB.Features.Dice.Common.Actions.CollectTileRewards;
using BB.Features.Dice.Common.Actions.DoubleDice;
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Actions.SideMission;
using BB.Features.Dice.Common.Actions.SurpriseBox;
using BB.Features.Dice.Common.Actions.UpdateRolls;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Controllers;
using BB.Features.Dice.Multiboard.Actions.ChangeBoard;
using BB.Features.Dice.Multiboard.Actions.CollectEventRewards;
using BB.Features.Dice.Multiboard.Actions.CollectMissionRewards;
using BB.Features.Dice.Multiboard.Actions.CompleteEvent;
using BB.Features.Dice.Multiboard.Actions.CompleteLap;
using BB.Features.Dice.Multiboard.Actions.CompleteMission;
using BB.Features.Dice.Multiboard.Actions.UpdateProgress;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions
{
    internal class MultiboardStepsActionProcessor : StepsActionProcessorBase
    {
        private readonly IMultiboardCollectEventRewardsActionHandler _collectEventRewardsActionHandler;
        private readonly IMultiboardCollectMissionRewardsActionHandler _collectMissionRewardsActionHandler;
        private readonly IMultiboardChangeBoardStepActionHandler _changeBoardStepActionHandler;
        private readonly IMultiboardIncreaseProgressStepActionHandler _increaseProgressStepActionHandler;
        private readonly IMultiboardDecreaseProgressStepActionHandler _decreaseProgressStepActionHandler;
        private readonly IMultiboardCompleteLapActionHandler _completeLapActionHandler;
        private readonly IMultiboardCompleteEventActionHandler _completeEventActionHandler;
        private readonly IMultiboardCompleteMissionActionHandler _completeMissionActionHandler;
        private readonly ICompleteSideMissionActionHandler _completeSideMissionActionHandler;
        private readonly IUpdateSideMissionProgressActionHandler _updateSideMissionProgressActionHandler;

        /// <summary>
        /// The eight shared handlers are passed straight to the base constructor. Only the
        /// multiboard handlers are kept in this class's fields.
        /// </summary>
        public MultiboardStepsActionProcessor(
            IMultiboardChangeBoardStepActionHandler changeBoardStepActionHandler,
            IMultiboardIncreaseProgressStepActionHandler increaseProgressStepActionHandler,
            IMultiboardDecreaseProgressStepActionHandler decreaseProgressStepActionHandler,
            ICollectDoubleDiceActionHandler collectDoubleDiceActionHandler,
            IUpdateRollsStepActionHandler updateRollsStepActionHandler,
            IMovementActionHandler movementActionHandler,
            IStartExtraRollActionHandler startExtraRollActionHandler,
            IStopExtraRollActionHandler stopExtraRollActionHandler,
            ICollectSurpriseBoxActionHandler collectSurpriseBoxActionHandler,
            ICollectTileRewardsActionHandler collectTileRewardsActionHandler,
            IMultiboardCollectEventRewardsActionHandler collectEventRewardsActionHandler,
            ICollectDicePointsActionHandler collectDicePointsActionHandler,
            IMultiboardCollectMissionRewardsActionHandler collectMissionRewardsActionHandler,
            IMultiboardCompleteLapActionHandler completeLapActionHandler,
            IMultiboardCompleteEventActionHandler completeEventActionHandler,
            IMultiboardCompleteMissionActionHandler completeMissionActionHandler,
            ICompleteSideMissionActionHandler completeSideMissionActionHandler,
            IUpdateSideMissionProgressActionHandler updateSideMissionProgressActionHandler)
            : base(collectDoubleDiceActionHandler, updateRollsStepActionHandler, movementActionHandler,
                startExtraRollActionHandler, stopExtraRollActionHandler, collectSurpriseBoxActionHandler,
                collectTileRewardsActionHandler, collectDicePointsActionHandler)
        {
            _changeBoardStepActionHandler = changeBoardStepActionHandler;
            _increaseProgressStepActionHandler = increaseProgressStepActionHandler;
            _decreaseProgressStepActionHandler = decreaseProgressStepActionHandler;
            _collectEventRewardsActionHandler = collectEventRewardsActionHandler;
            _completeLapActionHandler = completeLapActionHandler;
            _completeEventActionHandler = completeEventActionHandler;
            _collectMissionRewardsActionHandler = collectMissionRewardsActionHandler;
            _completeMissionActionHandler = completeMissionActionHandler;
            _completeSideMissionActionHandler = completeSideMissionActionHandler;
            _updateSideMissionProgressActionHandler = updateSideMissionProgressActionHandler;
        }

        /// <summary>
        /// Returns the chosen handler's task without awaiting it, so the caller decides when the
        /// next step starts. Handlers that start animations without awaiting them hand back a
        /// completed task, and the next step can then begin while those animations are still
        /// playing.
        /// </summary>
        public override Task ProcessAsync(DiceMinigameControllerBase controller, StepActionModel action)
        {
            // Every multiboard handler gets the controller's StopToken, so stopping the controller
            // cancels the loads and animations these handlers start.
            var token = controller.StopToken;
            var viewContext = controller.ViewContext;
            // The cast runs before the switch. A controller whose view is not an
            // IMultiboardMinigameView therefore throws InvalidCastException even for actions the
            // base processor would handle.
            var view = (IMultiboardMinigameView) controller.View;

            // Arms are tested from top to bottom and the first match wins. A null action matches
            // no type or property pattern and falls through to the default.
            switch (action)
            {
                case CollectMissionRewardsStepActionModel actionModel:
                    return _collectMissionRewardsActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                case CollectEventRewardsStepActionModel actionModel:
                    return _collectEventRewardsActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                // Only this closed generic type matches. A ChangeBoardStepActionModel with another
                // type argument reaches the default arm.
                case ChangeBoardStepActionModel<MultiboardConfigurationModel> actionModel:
                    return _changeBoardStepActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                // Increase and decrease carry the same multiboard progress model but go to
                // separate handlers. Both store the progress in the context and start the bar
                // animation without waiting for it.
                case IncreaseProgressStepActionModel<MultiboardProgressModel> actionModel:
                    return _increaseProgressStepActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                case DecreaseProgressStepActionModel<MultiboardProgressModel> actionModel:
                    return _decreaseProgressStepActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                // This is the only arm here whose task waits for an animation, because the lap
                // handler awaits the full fly sequence.
                case CompleteLapStepActionModel actionModel:
                    return _completeLapActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                case CompleteEventStepActionModel actionModel:
                    return _completeEventActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                // Side mission steps use the common side mission handlers, but they are dispatched
                // here with the multiboard view rather than through the base processor.
                case UpdateSideMissionProgressStepActionModel actionModel:
                    return _updateSideMissionProgressActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                case CompleteSideMissionStepActionModel actionModel:
                    return _completeSideMissionActionHandler.HandleAsync(actionModel, view, controller, viewContext, token);
                // Matches on the Type value, so any non-null action with this type that was not
                // caught by an earlier typed arm reaches the mission handler. An action model
                // listed above never gets here, even if its Type were CompleteMission.
                case { Type: StepActionType.CompleteMission }:
                    return _completeMissionActionHandler.HandleAsync(action, view, controller, viewContext, token);
                // Unrecognised actions, null included, go to the base processor, which handles the
                // shared step types.
                default:
                    return base.ProcessAsync(controller, action);
            }
        }
    }
}
