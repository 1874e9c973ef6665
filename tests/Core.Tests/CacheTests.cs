using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Core.Cache;
using Core.Storage;
using Core.Utils;
using Xunit;

namespace Core.Tests
{
    public class CacheTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "core-cache-" + Guid.NewGuid().ToString("N"));

        // Answers every request with the number of requests seen so far.
        private class CountingHandler : HttpMessageHandler
        {
            public int Calls;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Calls++;
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("image " + Calls) });
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(_root))
                Directory.Delete(_root, true);
        }

        private static async Task<string> GetAsync(CacheManagerV2 cache, CountingHandler network, string url, TimeSpan expiredIn, bool forceReload)
        {
            var handler = new CacheDelegatingHandler(cache, expiredIn, forceReload) { InnerHandler = network };
            using (var client = new HttpClient(handler))
                return await client.GetStringAsync(url);
        }

        [Fact]
        public async Task Downloads_are_served_from_the_cache_until_they_expire()
        {
            const string url = "http://images.test/a.png";
            var cache = new CacheManagerV2(new XStorage().OpenDirectory(_root).Subdirectory("Images"));
            var network = new CountingHandler();

            Assert.Equal("image 1", await GetAsync(cache, network, url, TimeSpan.FromDays(1), false));
            Assert.True(cache.HasValidCache(MD5Core.GetHashString(url)));
            Assert.Equal("image 1", await GetAsync(cache, network, url, TimeSpan.FromDays(1), false));
            Assert.Equal(1, network.Calls);

            Assert.Equal("image 2", await GetAsync(cache, network, url, TimeSpan.FromDays(1), true));
            cache.Remove(MD5Core.GetHashString(url));
            Assert.False(cache.HasValidCache(MD5Core.GetHashString(url)));
            Assert.Equal("image 3", await GetAsync(cache, network, url, TimeSpan.Zero, false));
            Assert.Equal("image 4", await GetAsync(cache, network, url, TimeSpan.Zero, false));
        }

        [Fact]
        public async Task Queued_tasks_run_at_most_the_given_number_at_once()
        {
            var queuer = new TaskQueuer(2);
            var running = 0;
            var maxRunning = 0;
            var tasks = new Task<int>[6];
            for (var i = 0; i < tasks.Length; i++)
            {
                var value = i;
                tasks[i] = queuer.PerformInQueue(async () =>
                {
                    var now = Interlocked.Increment(ref running);
                    InterlockedMax(ref maxRunning, now);
                    await Task.Delay(10);
                    Interlocked.Decrement(ref running);
                    return value;
                }, CancellationToken.None);
            }

            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, await Task.WhenAll(tasks));
            Assert.Equal(2, maxRunning);
            Assert.Equal(-1, await queuer.PerformInQueue(() => Task.FromResult(7), new CancellationToken(true), -1));
        }

        private static void InterlockedMax(ref int target, int value)
        {
            int current;
            while ((current = target) < value && Interlocked.CompareExchange(ref target, value, current) != current)
            {
            }
        }
    }
}
