/*
 * Event filter that raises EventPosted for each event the supplied predicate accepts. FilterEvent
 * returns false whatever the predicate says.
 */
using System;
using Monosyne.Events;
using Monosyne.Events.Filters;

namespace BB.MonosyneExt
{
	public class NodeEventCallbackFilter : AbstractEventFilter
	{
		private readonly Func<Event, bool> _checkFunc;
		
		public event Action<Event> EventPosted = (a) => {};

		public NodeEventCallbackFilter(Func<Event, bool> checkFunc)
		{
			_checkFunc = checkFunc;
		}
		
		public override bool FilterEvent(IEventListener listener, Event e)
		{
			if (_checkFunc(e))
			{
				EventPosted(e);
			}

			return false;
		}
	}
}
