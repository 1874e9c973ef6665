/*
 * Abstract base type for the event objects carried by room event models.
 */
namespace BB.Features.CityEvents.Events
{
    public abstract class CityEvent { }
}
