/*
 * Runs RestOneConnect's silent sign-in against an HttpListener on a free local port. The listener
 * answers every request with the status and body the test has put in _status and _body, and it
 * records each request line. A session kept in memory lets Authenticate refresh over HTTP without
 * reaching a sign-in dialog, so the tests can see what goes to the token endpoint and what stays
 * stored.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Browser.Ng;
using OneConnect.Exceptions;
using OneConnect.Session;
using Xunit;

namespace OneConnect.Tests
{
    public class RestOneConnectTests : IDisposable
    {
        // The session storage the game hands in (an encrypted file store there).
        private sealed class MemoryStorage : ISessionStorage<OneSession>
        {
            public readonly Dictionary<string, OneSession> Sessions = new Dictionary<string, OneSession>();
            /// <summary>
            /// Sessions are keyed by PathKey, which the first test finds under "OneStorage".
            /// </summary>
            public void Save(OneSession session) => Sessions[session.PathKey] = session;
            public OneSession TryLoad(string id) => Sessions.TryGetValue(id, out var session) ? session : null;
            public void Remove(string id) => Sessions.Remove(id);
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentQueue<string> _requests = new ConcurrentQueue<string>();
        private readonly MemoryStorage _storage = new MemoryStorage();
        private readonly string _baseUrl;
        private int _status;
        private string _body;

        public RestOneConnectTests()
        {
            // Binding to port 0 lets the OS pick a free port, which is then released for
            // HttpListener to take.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _baseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            _listener.Prefixes.Add(_baseUrl + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            // Serves until Dispose closes the listener; GetContextAsync then throws and the loop
            // returns.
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

                // Records only the method and raw URL; the query string carries the refresh
                // parameters the tests check.
                _requests.Enqueue($"{context.Request.HttpMethod} {context.Request.RawUrl}");
                context.Response.StatusCode = _status;
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(_body));
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();

        private RestOneConnect CreateOneConnect()
        {
            var settings = new OneConnectSettings(_baseUrl + "/connect", "client-1", "android", _baseUrl + "/token", "en");
            // Each call stores the same session, valid for another hour with refresh token r-1, so
            // every Authenticate starts from the same state.
            _storage.Save(new OneSession
            {
                StorageId = settings.StorageId, AccessToken = "old", RefreshToken = "r-1",
                ExpirationTime = DateTime.Now.AddHours(1)
            });
            // The sign-in dialog is not reached while a session can be refreshed.
            return new RestOneConnect(null, settings, null, _storage, () => new HttpClient(), null);
        }

        [Fact]
        public async Task SilentSignInRefreshesTheStoredSessionOverHttp()
        {
            _status = 200;
            _body = "{\"access_token\":\"new\",\"expires_in\":\"3600\",\"ocid\":\"7\",\"refresh_token\":\"r-2\"}";
            var oneConnect = CreateOneConnect();

            var id = await oneConnect.Authenticate();

            Assert.Equal("new", id.Token);
            Assert.Equal("r-2", _storage.Sessions["OneStorage"].RefreshToken);
            var request = Assert.Single(_requests);
            Assert.StartsWith("POST /token?", request);
            Assert.Contains("refresh_token=r-1", request);
        }

        [Fact]
        public async Task BannedAccountLosesItsSessionWhileAnUnavailableServiceKeepsIt()
        {
            _status = 503;
            _body = string.Empty;
            // On 503 the refresh fails, but the stored token "old" is still returned and the
            // session is kept.
            Assert.Equal("old", (await CreateOneConnect().Authenticate()).Token);

            // A 400 with error account_banned throws with code ACCOUNT_BANNED and removes the
            // stored session.
            _status = 400;
            _body = "{\"error\":\"account_banned\"}";
            var error = await Assert.ThrowsAsync<OneConnectExitCodeException>(() => CreateOneConnect().Authenticate());
            Assert.Equal("ACCOUNT_BANNED", error.Code);
            Assert.Empty(_storage.Sessions);
        }
    }
}
