/*
 * Routes one dice step action to the handler that plays it out, choosing first by the model's
 * runtime type and then by its Type value. The controller supplies the view, view context and stop
 * token, and every handler receives these along with the model. Tile-reward models are split three
 * ways: double-dice rewards, surprise boxes, and all other rewards, the last reached only after
 * the movement and stop-extra-roll checks. Subclasses can override ProcessAsync or
 * IsMovementAction to change the routing. Actions that no branch accepts are logged as unsupported
 * and returned as an already finished task.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Actions.CollectDicePoints;
using BB.Features.Dice.Common.Actions.CollectTileRewards;
using BB.Features.Dice.Common.Actions.DoubleDice;
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Actions.SurpriseBox;
using BB.Features.Dice.Common.Actions.UpdateRolls;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Controllers;
using BB.Utils;
using XLog;

namespace BB.Features.Dice.Common.Actions
{
	internal abstract class StepsActionProcessorBase : IDiceStepsActionProcessor
	{
		#region Log

		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StepsActionProcessorBase));

		#endregion

		#region Private fields

		/// <summary>
		/// One handler per kind of step, injected through the constructor and readonly, so a
		/// subclass changes routing only through the virtual members.
		/// </summary>
		private readonly ICollectDoubleDiceActionHandler _collectDoubleDiceActionHandler;
		private readonly IUpdateRollsStepActionHandler _updateRollsStepActionHandler;
		private readonly IStartExtraRollActionHandler _startExtraRollActionHandler;
		private readonly IStopExtraRollActionHandler _stopExtraRollActionHandler;
		private readonly IMovementActionHandler _movementActionHandler;
		private readonly ICollectSurpriseBoxActionHandler _collectSurpriseBoxActionHandler;
		private readonly ICollectTileRewardsActionHandler _collectTileRewardsActionHandler;
		private readonly ICollectDicePointsActionHandler _collectDicePointsActionHandler;

		#endregion

		#region Constructor

		protected StepsActionProcessorBase(ICollectDoubleDiceActionHandler collectDoubleDiceActionHandler,
		                                   IUpdateRollsStepActionHandler updateRollsStepActionHandler,
		                                   IMovementActionHandler movementActionHandler,
		                                   IStartExtraRollActionHandler startExtraRollActionHandler,
		                                   IStopExtraRollActionHandler stopExtraRollActionHandler,
		                                   ICollectSurpriseBoxActionHandler collectSurpriseBoxActionHandler,
		                                   ICollectTileRewardsActionHandler collectTileRewardsActionHandler,
		                                   ICollectDicePointsActionHandler collectDicePointsActionHandler)
		{
			_collectDoubleDiceActionHandler = collectDoubleDiceActionHandler;
			_updateRollsStepActionHandler = updateRollsStepActionHandler;
			_startExtraRollActionHandler = startExtraRollActionHandler;
			_stopExtraRollActionHandler = stopExtraRollActionHandler;
			_movementActionHandler = movementActionHandler;
			_collectSurpriseBoxActionHandler = collectSurpriseBoxActionHandler;
			_collectTileRewardsActionHandler = collectTileRewardsActionHandler;
			_collectDicePointsActionHandler = collectDicePointsActionHandler;
		}

		#endregion

		#region Interface implementation

		/// <summary>
		/// Returns the chosen handler's task without awaiting it, so whoever awaits the returned
		/// task observes when the step itself completes.
		/// </summary>
		public virtual Task ProcessAsync(DiceMinigameControllerBase controller,
		                                 StepActionModel action)
		{
			// Read once so that every branch passes the same controller state to its handler.
			var token = controller.StopToken;
			var viewContext = controller.ViewContext;
			IMinigameView minigameView = controller.View;

			switch (action)
			{
				// Type matching runs before the Type-value checks below. The update-rolls,
				// start-extra-roll and collect-points models always return from inside the switch
				// and never reach those checks.
				case CollectTileRewardsStepActionModel collectTileRewardsStepActionModel:
				{
					// Double dice is tested before surprise box, so a model with both flags set
					// goes to the double-dice handler.
					if (collectTileRewardsStepActionModel.IsDoubleDiceReward)
					{
						return _collectDoubleDiceActionHandler.HandleAsync(collectTileRewardsStepActionModel,
						                                                   minigameView,
						                                                   controller,
						                                                   viewContext,
						                                                   token);
					}

					if (collectTileRewardsStepActionModel.IsSurpriseBox)
					{
						return _collectSurpriseBoxActionHandler.HandleAsync(collectTileRewardsStepActionModel,
						                                                    minigameView,
						                                                    controller,
						                                                    viewContext,
						                                                    token);
					}
				}

					// A tile reward that is neither double dice nor surprise box leaves the switch
					// here and is picked up by the CollectTileRewardsStepActionModel branch
					// further down.
					break;

				case UpdateRollsStepActionModel updateRollsStepActionModel:
				{
					return _updateRollsStepActionHandler.HandleAsync(updateRollsStepActionModel,
					                                                 minigameView,
					                                                 controller,
					                                                 viewContext,
					                                                 token);
				}

				case StartExtraRollStepActionModel startExtraRollStepActionModel:
				{
					return _startExtraRollActionHandler.HandleAsync(startExtraRollStepActionModel,
					                                                minigameView,
					                                                controller,
					                                                viewContext,
					                                                token);
				}

				case CollectPointsStepActionModel collectPointsStepActionModel:
				{
					return _collectDicePointsActionHandler.HandleAsync(collectPointsStepActionModel,
					                                                   minigameView,
					                                                   controller,
					                                                   viewContext,
					                                                   token);
				}
			}

			// Movement is decided by the virtual IsMovementAction, so a subclass can widen or
			// narrow the set of types sent to the movement handler, which receives the base model.
			if (action != null && IsMovementAction(action.Type))
			{
				return _movementActionHandler.HandleAsync(action,
				                                          minigameView,
				                                          controller,
				                                          viewContext,
				                                          token);
			}

			// Stop-extra-roll has no dedicated model type in this routing; it is recognised only
			// by its Type value, and its handler receives the base model.
			if (action != null && action.Type == StepActionType.StopExtraRoll)
			{
				return _stopExtraRollActionHandler.HandleAsync(action,
				                                               minigameView,
				                                               controller,
				                                               viewContext,
				                                               token);
			}
			else if (action is CollectTileRewardsStepActionModel collectTileRewardsStepActionModel)
			{
				// Reached only by reward models that skipped the double-dice and surprise-box
				// branches and whose Type matched neither check above.
				return _collectTileRewardsActionHandler.HandleAsync(collectTileRewardsStepActionModel,
				                                                    minigameView,
				                                                    controller,
				                                                    viewContext,
				                                                    token);
			}

			// Unmatched actions are only logged; returning a completed task lets the caller
			// continue as if the step had been played.
			Log.Warn($"Action with type - {action.Type} is not supported");

			return Task.CompletedTask;
		}

		#endregion

		#region Virtual methods

		/// <summary>
		/// Counts the four start and stop move types, forward and backward, as movement; override
		/// to change that set.
		/// </summary>
		protected virtual bool IsMovementAction(StepActionType type)
		{
			return type.In(StepActionType.StartMoveForward,
			               StepActionType.StartMoveBackward,
			               StepActionType.StopMoveForward,
			               StepActionType.StopMoveBackward);
		}

		#endregion
	}
}
