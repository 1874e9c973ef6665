/*
 * Carries the outcome of a milestone collect: a success flag, the ids of the completed objectives,
 * and the feed post to publish.
 */
using System.Collections.Generic;
using BB.Features.Feed.Model;
using Core.Utils;

namespace BB.Features.MapMilestones.Models
{
    public class CollectMapMilestoneResult
    {
        public readonly bool IsSuccessful;
        public readonly IReadOnlyList<int> ObjectivesCompleted;
        public readonly FeedpostModel FeedpostModel;

        private CollectMapMilestoneResult(bool isSuccessful, IReadOnlyList<int> objectivesCompleted,
            FeedpostModel feedpostModel)
        {
            IsSuccessful = isSuccessful;
            ObjectivesCompleted = objectivesCompleted;
            FeedpostModel = feedpostModel;
        }

        /// <summary>
        /// This is a property, not a cached field, so every read builds a new failed result with an
        /// empty id list and FeedpostModel.Empty.
        /// </summary>
        public static CollectMapMilestoneResult Failed => new CollectMapMilestoneResult(false, Array<int>.Empty, FeedpostModel.Empty);

        public static CollectMapMilestoneResult Success(IReadOnlyList<int> objectives, FeedpostModel feedpostModel) => 
            new CollectMapMilestoneResult(true, objectives, feedpostModel);
    }
}
