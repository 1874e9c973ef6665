/*
 * Reads the event-stream HTTP settings once from dynamic config at construction: the service URL,
 * the timeout and the body compression mode. The fields are readonly after that.
 */
using System;
using DynamicConfig;

namespace BB.App.EventStreaming
{
    
    public class EventStreamHttpSettings
    {
        public enum ContentCompressionMode
        {
            None,
            Gzip,
            Deflate
        }

        public readonly string Url;
        public readonly int Timeout;
        public readonly ContentCompressionMode CompressionMode;

        public EventStreamHttpSettings(IDynamicConfig dynamicConfig)
        {
            Url = dynamicConfig.Get<string>("event_streaming:service_url");
            Timeout = dynamicConfig.Get<int>("http:timeout");
            // Parsing ignores case. If the value is missing or unrecognised, TryParse sets
            // CompressionMode to its default, None.
            Enum.TryParse(dynamicConfig.Get<string>("event_streaming:compression_mode"), true, out CompressionMode);
        }
    }
}
