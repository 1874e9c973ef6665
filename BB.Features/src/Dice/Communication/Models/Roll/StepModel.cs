/*
 * Describes one move to a destination tile together with the actions around it.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Communication.Models.Roll
{
    public class StepModel
    {
        public readonly int DestinationTileIndex;
        public readonly StepSource Source;
        /// <summary>
        /// ProcessStepsAsync iterates PreActions and then PostActions for each step, so both lists
        /// must be non-null, though either may be empty.
        /// </summary>
        public readonly IReadOnlyList<StepActionModel> PreActions;
        public readonly IReadOnlyList<StepActionModel> PostActions;

        public StepModel(
            int destinationTileIndex,
            StepSource source,
            IReadOnlyList<StepActionModel> preActions,
            IReadOnlyList<StepActionModel> postActions)
        {
            DestinationTileIndex = destinationTileIndex;
            Source = source;
            PreActions = preActions;
            PostActions = postActions;
        }
    }
}
