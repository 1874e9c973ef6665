/*
 * Drives the video-ads client built by VideoAdsServiceApiFactory against an HttpListener on a free
 * loopback port. It checks the request lines the client sends and how statuses and bodies become
 * results or exceptions. Each test queues its replies in _answers before calling. The background
 * Serve loop answers requests in arrival order, taking one queued reply per request and recording
 * the method and raw url in _requests. Dispose closes the listener, which also ends that loop.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Melretix.Api.Exceptions;
using Newtonsoft.Json;
using Telrania.AdManagement.VideoAdsService;
using Telrania.Serialization;
using Xunit;

namespace Telrania.AdManagement.Tests
{
    public class VideoAdsServiceApiTests : IDisposable
    {
        // The formatter the game hands in.
        private sealed class JsonFormatter : IDtoFormatter
        {
            public string Serialize(object value) => JsonConvert.SerializeObject(value);

            public T Deserialize<T>(string value)
            {
                try
                {
                    return JsonConvert.DeserializeObject<T>(value);
                }
                catch (Exception e)
                {
                    // Every Json.NET failure leaves as DtoFormatterException, so the client sees
                    // one exception type for an unreadable body.
                    throw new DtoFormatterException("Failed to deserialize", e);
                }
            }
        }

        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Replies are taken in the order the requests arrive. When the queue is empty, TryDequeue
        /// leaves answer at its default: status 0 and a null body.
        /// </summary>
        private readonly ConcurrentQueue<(int status, string body)> _answers = new ConcurrentQueue<(int, string)>();
        private readonly ConcurrentQueue<string> _requests = new ConcurrentQueue<string>();
        private readonly string _baseUrl;
        private readonly IVideoAdsServiceApi _api;

        public VideoAdsServiceApiTests()
        {
            _baseUrl = $"http://127.0.0.1:{FreePort()}";
            _listener.Prefixes.Add(_baseUrl + "/");
            _listener.Start();
            // Serve is not awaited and runs for the life of the instance. It returns once Close
            // makes GetContextAsync throw.
            Task.Run(Serve);
            // The base address ends in /ads/, which is why every recorded path begins with
            // /ads/public/v1.
            _api = VideoAdsServiceApiFactory.CreateFromHttpClient(_baseUrl + "/ads/", () => new HttpClient(), new JsonFormatter());
        }

        /// <summary>
        /// Binds port 0 so the OS picks a free loopback port, reads the number and releases it for
        /// HttpListener to take.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                // The request line is recorded before the reply is written, so by the time a call
                // returns, its line is already in _requests.
                _requests.Enqueue($"{context.Request.HttpMethod} {context.Request.RawUrl}");
                _answers.TryDequeue(out var answer);
                context.Response.StatusCode = answer.status;
                // A null body, as queued for the 204, is sent as zero bytes.
                var bytes = Encoding.UTF8.GetBytes(answer.body ?? string.Empty);
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();

        [Fact]
        public async Task RewardedViewIsListedStartedAndCompletedOverHttp()
        {
            _answers.Enqueue((200, "{\"placements\":[{\"type\":\"daily\",\"status\":\"ready\",\"activeInSec\":30,\"reward\":{\"skuUnits\":[{\"skuId\":12,\"multiplier\":2}]}}]}"));
            _answers.Enqueue((200, "{\"viewToken\":\"v-9\"}"));
            _answers.Enqueue((204, null));

            // The two types become repeated types= query parameters, as the first expected request
            // line shows.
            var placements = await _api.GetPlacementsAsync(new[] { "daily", "bonus" }, CancellationToken.None);
            var view = await _api.StartViewAsync("daily", CancellationToken.None);
            await _api.CompleteViewAsync(view.viewToken, CancellationToken.None);

            // The server lists only daily although two types were asked for, so Single checks that
            // the client keeps the list as the server sent it.
            var placement = Assert.Single(placements.placements);
            Assert.Equal("daily", placement.type);
            Assert.Equal(30f, placement.activeInSec);
            Assert.Equal(12, placement.reward.skuUnits[0].skuId);
            Assert.Equal(new[]
            {
                "GET /ads/public/v1/placements?types=daily&types=bonus",
                "POST /ads/public/v1/placements/daily/view",
                "POST /ads/public/v1/views/v-9/complete"
            }, _requests.ToArray());
        }

        [Fact]
        public async Task UnexpectedStatusesAreApiResponseErrors()
        {
            // Replies are consumed in call order: the cancel gets 200 with no body, the listing
            // 500, and the start 201 with a well-formed body. Each is expected to end in
            // ApiResponseException, even the two in the 2xx range.
            _answers.Enqueue((200, null));
            _answers.Enqueue((500, "{}"));
            _answers.Enqueue((201, "{\"viewToken\":\"v-1\"}"));

            await Assert.ThrowsAsync<ApiResponseException>(() => _api.CancelViewAsync("v-1", CancellationToken.None));
            var error = await Assert.ThrowsAsync<ApiResponseException>(() => _api.GetPlacementsAsync(new[] { "daily" }, CancellationToken.None));
            // The message is a fixed text for the 500; the "{}" body does not supply it.
            Assert.Equal("Internal server error", error.Message);
            await Assert.ThrowsAsync<ApiResponseException>(() => _api.StartViewAsync("daily", CancellationToken.None));
        }

        [Fact]
        public async Task UnreadableAndMissingRepliesAreReportedApart()
        {
            _answers.Enqueue((200, "not json"));

            await Assert.ThrowsAsync<InvalidApiResponseException>(() => _api.StartViewAsync("daily", CancellationToken.None));
            // Closing the listener stops Serve and refuses later connections, so the next call
            // gets no HTTP reply at all. It must then raise NoApiResponseException rather than
            // InvalidApiResponseException, which the unparsable body above produced.
            _listener.Close();
            await Assert.ThrowsAsync<NoApiResponseException>(() => _api.FailViewAsync("v-1", CancellationToken.None));
        }
    }
}
