/*
 * Declares a holder of AnimationEvent items that signals animation requests, reports whether any
 * are held, and dequeues or clears them.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Facelift.World.Islands.Animations
{
	public interface IIslandsAnimationEventsHolder
	{
		event Action AnimationRequested;

		bool HasEvents { get; }

		IEnumerable<AnimationEvent> DequeEvents();

		void ClearEvents();
	}
}
