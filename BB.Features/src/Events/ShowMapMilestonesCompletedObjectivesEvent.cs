/*
 * An async event listing completed objective ids, with HasCompletedObjectives worked out once in
 * the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Controllers;
using Core.Utils;

namespace BB.Features.Events
{
    public class ShowMapMilestonesCompletedObjectivesEvent : AsyncEvent
    {
        public readonly IReadOnlyList<int> CompletedObjectiveIds;
        public readonly bool HasCompletedObjectives;

        public ShowMapMilestonesCompletedObjectivesEvent(IReadOnlyList<int> completedObjectiveIds)
        {
            CompletedObjectiveIds = completedObjectiveIds;
            // Any is called here, so the list passed in must not be null.
            HasCompletedObjectives = CompletedObjectiveIds.Any();
        }

        /// <summary>
        /// Built from an empty array, so its HasCompletedObjectives is false.
        /// </summary>
        public static readonly ShowMapMilestonesCompletedObjectivesEvent Default =
            new ShowMapMilestonesCompletedObjectivesEvent(Array<int>.Empty);
    }
}
