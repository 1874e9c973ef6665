// Replaces the EventStream library's events configuration (stand-in written from the game's callers).
using System.Collections.Generic;

namespace EventStream.Configuration
{
    /// <summary>
    /// The events the game declares, each with the percentage of users (by seed) that send it
    /// when sampling is on. Events not listed are sent by everyone.
    /// </summary>
    public class EventsConfiguration
    {
        private readonly Dictionary<string, int> _samplingRates;

        public EventsConfiguration(IDictionary<string, int> samplingRates)
        {
            _samplingRates = new Dictionary<string, int>(samplingRates);
        }

        public bool IsSampledOut(string eventName, int userSeed)
        {
            return _samplingRates.TryGetValue(eventName, out var rate) && userSeed >= rate;
        }
    }
}
