/*
 * Holds three event sources for quest updates, quest completion and icon badge requests, which
 * code can raise or subscribe to through one shared instance.
 */
using Core.Events;

namespace BB.Features.Quests
{
	public class QuestsEventAggregator
	{
		public readonly EventSource QuestsUpdated = new EventSource();
		public readonly EventSource QuestCompleted = new EventSource();
		public readonly EventSource QuestIconBadgeRequested = new EventSource();
	}
}
