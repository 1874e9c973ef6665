/*
 * Exposes an event carrying input events as they propagate.
 */
using System;
using Monosyne.Events;

namespace BB.UI
{
    public interface IInputEventDispatcher
    {
        event Action<Event> PropagatingEvent;
    }
}
