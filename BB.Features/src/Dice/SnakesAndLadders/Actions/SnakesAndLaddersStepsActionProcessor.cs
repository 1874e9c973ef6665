/*
 * Sends each step action from a roll result to the handler that applies it in a snakes-and-ladders
 * minigame. Seven game-specific actions are matched here by pattern: event rewards, mission
 * rewards, board change, event completion, mission completion, and progress up and down. Anything
 * else goes to the shared dice processor, which is built from the eight common handlers passed to
 * the base constructor. The processor also adds both teleport directions to the base set of
 * movement actions. These are the same two types that SnakesAndLaddersMovementActionHandler maps
 * to teleport movement states.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Actions.CollectDicePoints;
using BB.Features.Dice.Common.Actions.CollectMissionRewards;
using BB.Features.Dice.Common.Actions.CollectTileRewards;
using BB.Features.Dice.Common.Actions.DoubleDice;
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Actions.SurpriseBox;
using BB.Features.Dice.Common.Actions.UpdateRolls;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Controllers;
using BB.Features.Dice.SnakesAndLadders.Actions.ChangeBoard;
using BB.Features.Dice.SnakesAndLadders.Actions.CollectEventRewards;
using BB.Features.Dice.SnakesAndLadders.Actions.CompleteEvent;
using BB.Features.Dice.SnakesAndLadders.Actions.CompleteMission;
using BB.Features.Dice.SnakesAndLadders.Actions.UpdateProgress;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Utils;
using Core.Http;
using Core.Utils;

namespace BB.Features.Dice.SnakesAndLadders.Actions
{
    internal class SnakesAndLaddersStepsActionProcessor : StepsActionProcessorBase
    {
        /// <summary>
        /// These game-specific handlers are kept here because the base processor receives only the
        /// common ones.
        /// </summary>
        private readonly ISnakesAndLaddersCollectEventRewardsActionHandler _collectEventRewardsActionHandler;
        private readonly ICollectMissionRewardsActionHandler _collectMissionRewardsActionHandler;
        private readonly ISnakesAndLaddersChangeBoardActionHandler _changeBoardActionHandler;
        private readonly ISnakesAndLaddersCompleteEventActionHandler _completeEventActionHandler;
        private readonly ISnakesAndLaddersCompleteMissionActionHandler _completeMissionActionHandler;
        private readonly ISnakesAndLaddersIncreaseProgressActionHandler _increaseProgressActionHandler;
        private readonly ISnakesAndLaddersDecreaseProgressActionHandler _decreaseProgressActionHandler;

        /// <summary>
        /// Eight of the fifteen dependencies are passed to the base processor, and the other seven
        /// are stored in the fields above.
        /// </summary>
        public SnakesAndLaddersStepsActionProcessor(ISnakesAndLaddersCollectEventRewardsActionHandler collectEventRewardsActionHandler,
            ICollectMissionRewardsActionHandler collectMissionRewardsActionHandler,
            ISnakesAndLaddersChangeBoardActionHandler changeBoardActionHandler,
            ICollectDoubleDiceActionHandler collectDoubleDiceActionHandler,
            IUpdateRollsStepActionHandler updateRollsStepActionHandler,
            IMovementActionHandler movementActionHandler,
            IStartExtraRollActionHandler startExtraRollActionHandler,
            IStopExtraRollActionHandler stopExtraRollActionHandler,
            ICollectSurpriseBoxActionHandler collectSurpriseBoxActionHandler,
            ICollectTileRewardsActionHandler collectTileRewardsActionHandler,
            ICollectDicePointsActionHandler collectDicePointsActionHandler,
            ISnakesAndLaddersCompleteEventActionHandler completeEventActionHandler,
            ISnakesAndLaddersCompleteMissionActionHandler completeMissionActionHandler,
            ISnakesAndLaddersIncreaseProgressActionHandler increaseProgressActionHandler,
            ISnakesAndLaddersDecreaseProgressActionHandler decreaseProgressActionHandler)
            : base(collectDoubleDiceActionHandler, updateRollsStepActionHandler, movementActionHandler, startExtraRollActionHandler, stopExtraRollActionHandler, collectSurpriseBoxActionHandler,
                collectTileRewardsActionHandler, collectDicePointsActionHandler)
        {
            _collectEventRewardsActionHandler = collectEventRewardsActionHandler;
            _collectMissionRewardsActionHandler = collectMissionRewardsActionHandler;
            _changeBoardActionHandler = changeBoardActionHandler;
            _completeEventActionHandler = completeEventActionHandler;
            _completeMissionActionHandler = completeMissionActionHandler;
            _increaseProgressActionHandler = increaseProgressActionHandler;
            _decreaseProgressActionHandler = decreaseProgressActionHandler;
        }

        /// <summary>
        /// Reads the stop token, view context and view from the controller once, then passes them
        /// to whichever handler matches. The view cast runs before the switch for every action. It
        /// throws InvalidCastException if the controller's view is not a snakes-and-ladders view,
        /// even when the action would have gone to the base processor.
        /// </summary>
        public override Task ProcessAsync(DiceMinigameControllerBase controller, StepActionModel action)
        {
            CancellationToken token = controller.StopToken;
            IViewContext viewContext = controller.ViewContext;
            ISnakesAndLaddersMinigameView view = (ISnakesAndLaddersMinigameView)controller.View;
            // Cases are tried in order, and the first match returns that handler's task. A model
            // that fits an earlier pattern never reaches a later one.
            switch (action)
            {
                case CollectEventRewardsStepActionModel collectEventRewardsAction: return _collectEventRewardsActionHandler.HandleAsync(collectEventRewardsAction, view, controller, viewContext, token);
                // Only a board change that carries a SnakesAndLaddersConfigurationModel matches
                // here. A change with any other configuration type falls through to the base
                // processor.
                case ChangeBoardStepActionModel<SnakesAndLaddersConfigurationModel> changeBoardAction: return _changeBoardActionHandler.HandleAsync(changeBoardAction, view, controller, viewContext, token);
                case CompleteEventStepActionModel completeEventAction: return _completeEventActionHandler.HandleAsync(completeEventAction, view, controller, viewContext, token);
                // This case matches on the Type property rather than on a model class. Any
                // StepActionModel whose Type is CompleteMission reaches the mission handler,
                // whatever its runtime class, unless an earlier case already caught it.
                case { Type: StepActionType.CompleteMission } completeMissionAction: return _completeMissionActionHandler.HandleAsync(completeMissionAction, view, controller, viewContext, token);
                case IncreaseProgressStepActionModel<SnakesAndLaddersProgressModel> increaseProgressAction: return _increaseProgressActionHandler.HandleAsync(increaseProgressAction, view, controller, viewContext, token);
                case DecreaseProgressStepActionModel<SnakesAndLaddersProgressModel> decreaseProgressAction: return _decreaseProgressActionHandler.HandleAsync(decreaseProgressAction, view, controller, viewContext, token);
                case CollectMissionRewardsStepActionModel collectMissionRewardsAction: return _collectMissionRewardsActionHandler.HandleAsync(collectMissionRewardsAction, view, controller, viewContext, token);
            }

            // Any action that none of the cases above matched is passed to the shared processor
            // unchanged.
            return base.ProcessAsync(controller, action);
        }

        /// <summary>
        /// The base check runs first. If it returns false, the type counts as movement only when In
        /// finds it among the two teleport values.
        /// </summary>
        protected override bool IsMovementAction(StepActionType type)
        {
            return base.IsMovementAction(type) || type.In(StepActionType.TeleportBackwards, StepActionType.TeleportForward);
        }
    }
}
