/*
 * Common envelope for server results: status fields, an optional timestamp and typed data.
 * timestamp stays null when absent, and data is read through a custom Newtonsoft converter.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Common.Model
{
    public class ServerPayload<TData>
    {
        public bool success;
        public int response_code;
        public string server_code;
        public string message;

        public long? timestamp;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public TData data;
    }
}
