namespace BB.Features.CityEvents.Events
{
    /// <summary>
    /// An auto-daub event: the delay in seconds before a called number is daubed by itself.
    /// </summary>
    public class AutoDaubEvent : CityEvent
    {
        public float auto_daub_delay_secs;
    }
}
