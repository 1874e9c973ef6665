/*
 * Records the ids of objectives completed while registered, in arrival order and including
 * repeats, for later reading through ObjectiveIds. Register subscribes to the producer's
 * ObjectiveCompleted event and returns a handle whose disposal calls Unregister, which
 * unsubscribes and clears the recorded ids.
 */
using System.Collections.Generic;

using Core.Utils;

using BB.Utils;

namespace BB.Features.MapMilestones
{
	internal class MapMilestoneObjectiveCompletedAggregator : IMapMilestoneObjectiveCompletedAggregator
	{
		private readonly IMapMilestoneEventProducer _producer;
		private readonly List<int> _objectiveIds = new List<int>();

		public MapMilestoneObjectiveCompletedAggregator(IMapMilestoneEventProducer producer)
		{
			_producer = producer;
		}

		public IReadOnlyList<int> ObjectiveIds => _objectiveIds;

		public bool HasCompletedObjectives => _objectiveIds.Any();

		public System.IDisposable Register()
		{
			_producer.ObjectiveCompleted += OnObjectiveCompleted;
			return new Disposable(Unregister);
		}

		private void OnObjectiveCompleted(int milestoneId, int objectiveId)
		{
			_objectiveIds.Add(objectiveId);
		}

		public void Unregister()
		{
			_producer.ObjectiveCompleted -= OnObjectiveCompleted;
			_objectiveIds.Clear();
		}
	}
}
