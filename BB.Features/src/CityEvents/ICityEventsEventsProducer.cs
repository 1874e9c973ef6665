/*
 * Declares a parameterless event raised when city events are updated.
 */
using System;

namespace BB.Features.CityEvents
{
    public interface ICityEventsEventsProducer
    {
        event Action Updated;
    }
}
