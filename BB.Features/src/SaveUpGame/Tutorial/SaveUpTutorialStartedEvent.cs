/*
 * Shared single event instance, dispatched by the tutorial controller just before its first step
 * runs.
 */
using BB.Controllers;

namespace BB.Features.SaveUpGame.Tutorial
{
	public class SaveUpTutorialStartedEvent : IEvent
	{
		public static readonly SaveUpTutorialStartedEvent Default = new SaveUpTutorialStartedEvent();

		private SaveUpTutorialStartedEvent()
		{
		}
	}
}
