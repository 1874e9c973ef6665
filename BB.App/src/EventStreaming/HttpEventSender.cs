/*
 * Posts batches of events to the configured URL over HTTP and reports success through a callback.
 * Each event's fields become a dictionary whose string values pass a size check. The list is sent
 * as form-encoded JSON or as compressed JSON bytes, depending on the compression setting. Any
 * failure other than UriFormatException is logged and reported as false. A UriFormatException
 * makes the batch fall back to one request per event, so one such event does not block the rest.
 */
using BB.Logging;
using EventStream;
using EventStream.Abstractions;
using Monosyne.Zlib;
using XLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BB.Features.EventStream;

namespace BB.App.EventStreaming
{
    public class HttpEventSender : IEventSender
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(HttpEventSender));

        private static readonly UTF8Encoding Utf8WithoutBom = new UTF8Encoding(false);
        private readonly IEventStreamSettings _settings;
        private readonly Func<HttpClient> _httpClientSource;

        public HttpEventSender(IEventStreamSettings settings, Func<HttpClient> httpClientSource)
        {
            _settings = settings;
            _httpClientSource = httpClientSource;
        }

        /// <summary>
        /// Send the events via HTTP POST
        /// </summary>
        /// <param name="events">A dictionary list containing key value pairs that you want sent</param>
        /// <param name="callback"></param>
        public async void SendEvents(IList<Event> events, Action<bool> callback)
        {
            // An empty batch reports success without touching the network.
            if (events.Count <= 0)
            {
                callback(true);
                return;
            }

            try
            {
                callback(await SendEventsThrowingUriFormatExceptionsAsync(events));
            }
            catch (UriFormatException e)
            {
                Log.Warn(LogCategory.EventStreaming, "Send failed", e);

                // Retries each event alone. Events that still throw UriFormatException are logged
                // and skipped, but any other failure reports false and stops the loop. For
                // example, with three events where only the second throws, the first and third are
                // sent and the callback gets true.
                foreach (var singleEvent in events)
                {
                    try
                    {
                        if (!await SendEventsThrowingUriFormatExceptionsAsync(new List<Event>() {singleEvent}))
                        {
                            callback(false);
                            return;
                        }
                    }
                    catch (UriFormatException)
                    {
                        Log.Error(LogCategory.EventStreaming, $"Send failed. UriFormatException. Event ({singleEvent.Name})");
                    }
                }
                callback(true);
            }
        }

        private HttpContent CreateContent(object data)
        {
            HttpContent content;
            // Gzip and Deflate send compressed JSON bytes with a matching content type. Any other
            // mode sends the JSON array as a single form field named records.
            if (_settings.CompressionMode == ContentCompressionMode.Gzip)
            {
                content = new ByteArrayContent(SerializeData(data, _settings.CompressionMode));
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/gzip");
            }
            else if (_settings.CompressionMode == ContentCompressionMode.Deflate)
            {
                content = new ByteArrayContent(SerializeData(data, _settings.CompressionMode));
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/deflate");
            }
            else
            {
                content = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("records", JsonConvert.SerializeObject(data, new JsonSerializerSettings { Formatting = Formatting.None })) });
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded;charset=UTF-8");
            }
            return content;
        }

        private static byte[] SerializeData(object data, ContentCompressionMode compressionMode)
        {
            var ms = new MemoryStream();
            Stream os = null;

            if (compressionMode == ContentCompressionMode.None)
            {
                os = ms;
            }
            else if (compressionMode == ContentCompressionMode.Deflate)
            {
                // Deflate writes a raw stream with no header, while Gzip adds the gzip wrapper;
                // both use level 5.
                os = new DeflateStream(ms, CompressionLevel.Level5, WindowBits.NoHeader, false);
            }
            else if (compressionMode == ContentCompressionMode.Gzip)
            {
                os = new DeflateStream(ms, CompressionLevel.Level5, WindowBits.GZip, false);
            }

            // Disposal runs in reverse: the JSON writer, then the stream writer (which leaves its
            // stream open), then the compression stream. This flushes all compressed data into the
            // memory stream, and ToArray still works once that stream is closed.
            using (os)
            using (var streamWriter = new StreamWriter(os, Utf8WithoutBom, 512, true))
            using (JsonWriter jsonWriter = new JsonTextWriter(streamWriter))
            {
                var serializer = new JsonSerializer();
                jsonWriter.Formatting = Formatting.None;
                serializer.Serialize(jsonWriter, data);
            }

            return ms.ToArray();
        }

        private async Task<bool> SendEventsThrowingUriFormatExceptionsAsync(ICollection<Event> events)
        {
            Log.Trace(LogCategory.EventStreaming, $"Sending {events.Count} events: '{string.Join(", ", events.Select(e => e.Name))}'");
            try
            {
                // A new client comes from the factory for each request and is disposed after it.
                using (var httpClient = _httpClientSource())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(_settings.Timeout);

                    // The projection is lazy and runs during serialization. String values are
                    // passed through the message size check, and other values go as they are.
                    var content = CreateContent(events.Select(ev => ev.Fields.ToDictionary(kv => kv.Key, kv => CheckLengthIfString(kv.Value))));
                    (await httpClient.PostAsync(_settings.Url, content)).EnsureSuccessStatusCode();
                    return true;
                }
            }
            catch (UriFormatException)
            {
                // Rethrown so SendEvents can split the batch. All other errors, including
                // non-success status codes from EnsureSuccessStatusCode, become false.
                throw;
            }
            catch (Exception e)
            {
                Log.Warn(LogCategory.EventStreaming, "Send failed", e);
                return false;
            }
        }

        private static object CheckLengthIfString(object value)
        {
            if (value is string strValue)
            {
                return EventStreamUtils.CheckMessageSize(strValue);
            }
            return value;
        }
    }
}
