/*
 * Abstract base for map-milestone data processors. It declares six commands that subclasses
 * implement and six matching events that subclasses raise through protected helpers. Each event
 * starts with an empty delegate, so raising it with no subscribers does nothing and does not
 * throw.
 */
using System;
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones
{
    public abstract class MapMilestoneDataUpdateProcessorBase : IMapMilestoneEventProducer, IMapMilestoneEventDispatcher
    {
        /// <summary>
        /// The empty initial delegate keeps each event non-null, so the Raise helpers can invoke it
        /// without a null check.
        /// </summary>
        public event Action<int, int> ObjectiveCompleted = delegate { };
        public event Action<int, long> ProgressAdded = delegate { };
        public event Action<int, MapMilestoneObjectiveType> ObjectiveChanged = delegate { };
        public event Action<int, int> MilestoneUnlocked = delegate { };
        public event Action<int> MilestoneCompleted = delegate { };
        public event Action<int> MilestoneUpdated = delegate { };
        
        public abstract void UnlockMilestone(int milestoneId, int cityId);

        public abstract void CompleteMilestone(int milestoneId);

        /// <summary>
        /// The command takes only an objective id, but ObjectiveCompleted carries a milestone id
        /// and an objective id, so an implementation must find the milestone itself before raising
        /// it.
        /// </summary>
        public abstract void CompleteObjective(int objectiveId);

        public abstract void AddProgress(int milestoneId, long amount);

        public abstract void ChangeObjective(int milestoneId, MapMilestoneObjectiveType type);

        public abstract void UpdateMilestone(int milestoneId);

        /// <summary>
        /// In C#, only the declaring class can invoke an event, so these protected wrappers are the
        /// way subclasses notify subscribers.
        /// </summary>
        protected void RaiseObjectiveCompleted(int milestoneId, int objectiveId)
        {
            ObjectiveCompleted(milestoneId, objectiveId);
        }

        protected void RaiseProgressAdded(int milestoneId, long amount)
        {
            ProgressAdded(milestoneId, amount);
        }

        protected void RaiseObjectiveChanged(int milestoneId, MapMilestoneObjectiveType objectiveType)
        {
            ObjectiveChanged(milestoneId, objectiveType);
        }

        protected void RaiseMilestoneUnlocked(int milestoneId, int cityId)
        {
            MilestoneUnlocked(milestoneId, cityId);
        }

        protected void RaiseMilestoneCompleted(int milestoneId)
        {
            MilestoneCompleted(milestoneId);
        }

        protected void RaiseMilestoneUpdated(int milestoneId)
        {
            MilestoneUpdated(milestoneId);
        }
    }
}
