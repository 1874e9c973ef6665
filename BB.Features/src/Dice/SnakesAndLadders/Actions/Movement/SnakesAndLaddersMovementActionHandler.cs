/*
 * Maps the two teleport step action types to their movement states for the snakes-and-ladders
 * board. Every other type goes to the shared movement handler's mapping, so a roll that lands on a
 * teleport tile is handled as teleport movement.
 */
using System.Collections.Generic;
using BB.Features.Dice.Common.Actions.Movement;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;

namespace BB.Features.Dice.SnakesAndLadders.Actions.Movement
{
    internal class SnakesAndLaddersMovementActionHandler : MovementActionHandler
    {
        private readonly IDictionary<StepActionType, MovementState> _movementMap = new Dictionary<StepActionType, MovementState>
        {
            [StepActionType.TeleportBackwards] = MovementState.TeleportBackwards,
            [StepActionType.TeleportForward] = MovementState.TeleportForward
        };

        public SnakesAndLaddersMovementActionHandler(IDiceMinigameDataUpdater dataUpdater) : base(dataUpdater) { }

        protected override bool TryMapStepActionTypeToMovementState(StepActionType type, out MovementState state)
        {
            // The local map is checked first, and the base mapping is asked only when the key is
            // missing. In that case the base call's out value replaces the default left by the
            // failed lookup.
            return _movementMap.TryGetValue(type, out state) || base.TryMapStepActionTypeToMovementState(type, out state);
        }
    }
}
