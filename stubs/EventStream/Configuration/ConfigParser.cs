// Replaces the EventStream library's configuration reader (stand-in written from the game's callers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace EventStream.Configuration
{
    /// <summary>
    /// Reads the events configuration from JSON:
    /// {"events": [{"name": "LOG", "sampling_rate": 100}, ...]}; sampling_rate (0 to 100) is
    /// optional and defaults to 100.
    /// </summary>
    public class ConfigParser
    {
        private readonly Stream _stream;

        public ConfigParser(Stream stream)
        {
            _stream = stream ?? throw new ArgumentNullException(nameof(stream), "The events configuration resource was not found.");
        }

        public EventsConfiguration ReadFullConfig()
        {
            var samplingRates = new Dictionary<string, int>();
            using (var document = JsonDocument.Parse(_stream)) {
                if (document.RootElement.TryGetProperty("events", out var events)) {
                    foreach (var definition in events.EnumerateArray()) {
                        var name = definition.GetProperty("name").GetString();
                        samplingRates[name] = definition.TryGetProperty("sampling_rate", out var rate) ? rate.GetInt32() : 100;
                    }
                }
            }

            return new EventsConfiguration(samplingRates);
        }
    }
}
