// Replaces the EventStream library's settings (stand-in written from the game's callers).
namespace EventStream
{
    /// <summary>
    /// A disabled stream drops every event. With sampling on, an event whose definition has a
    /// sampling rate below 100 is sent only by users whose seed is below that rate.
    /// </summary>
    public class EventStreamSettings
    {
        public bool IsEnabled { get; set; }

        public bool IsSamplingEnabled { get; set; }
    }
}
