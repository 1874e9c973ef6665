/*
 * Groups three event channels for milestone reward collection: the collected ids, the start of the
 * collect animation, and its end with ids.
 */
using System.Collections.Generic;

using Core.Events;

namespace BB.Features.MapMilestones
{
	public class MapMilestoneEventAggregator
	{
		public readonly EventSource<IReadOnlyList<int>> Collected = new EventSource<IReadOnlyList<int>>();
		public readonly EventSource CollectAnimationStarted = new EventSource();
		public readonly HistoricalEventSource<IReadOnlyList<int>> CollectAnimationFinished = new HistoricalEventSource<IReadOnlyList<int>>();
	}
}
