/*
 * Turns a roll step's action type into a movement state and stores it through the data updater.
 * The lookup table maps only the start and stop actions for forward and backward movement, and the
 * work finishes at once, so the returned task is already complete.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.Movement
{
    internal class MovementActionHandler : IMovementActionHandler
    {
        private readonly IDiceMinigameDataUpdater _dataUpdater;
        /// <summary>
        /// Each start/stop pair for a direction maps one-to-one onto the movement state of the same
        /// name. Any action type not listed here makes the lookup fail.
        /// </summary>
        private readonly IDictionary<StepActionType, MovementState> _movementMap = new Dictionary<StepActionType, MovementState>
        {
            [StepActionType.StartMoveBackward] = MovementState.StartMoveBackward,
            [StepActionType.StopMoveBackward] = MovementState.StopMoveBackward,
            [StepActionType.StartMoveForward] = MovementState.StartMoveForward,
            [StepActionType.StopMoveForward] = MovementState.StopMoveForward,
        };
        public MovementActionHandler(IDiceMinigameDataUpdater dataUpdater)
        {
            _dataUpdater = dataUpdater;
        }

        public Task HandleAsync(StepActionModel actionModel, IMinigameView minigameView, 
                                ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // When the lookup fails, no state is written, so the previously stored movement state
            // stays as it was.
            if (TryMapStepActionTypeToMovementState(actionModel.Type, out var state))
                _dataUpdater.SetMovementState(state);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Subclasses can override this to map more action types or change the mapping. By default
        /// it only reads the fixed table above.
        /// </summary>
        protected virtual bool TryMapStepActionTypeToMovementState(StepActionType type, out MovementState state)
        {
            return _movementMap.TryGetValue(type, out state);
        }
    }
}
