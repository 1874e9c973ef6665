// Stand-in for the game's server (plain stand-in, nothing of the real server is rebuilt): a local HTTP listener on the
// address a setting gives (this machine); it answers the paths it knows with plain values in the game's own DTO shapes
// and keeps every request it received, so a run or a test can see what the game sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// One request the stand-in received.
    /// </summary>
    public sealed class ReceivedRequest
    {
        public string Method { get; init; }
        public string Path { get; init; }
        public IReadOnlyDictionary<string, string> Headers { get; init; }
        public string Body { get; init; }
    }

    /// <summary>
    /// The game server on this machine. Answers are looked up by method and path; a path it does not know gets 404.
    /// </summary>
    public sealed class GameServerStandIn : IDisposable
    {
        /// <summary>Crash and error reports (the crash reporting settings' endpoint points here).</summary>
        public const string CrashReportsPath = "/crashes";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<(string, string), (int Status, string Body)> _answers = new Dictionary<(string, string), (int, string)>();
        private readonly List<ReceivedRequest> _requests = new List<ReceivedRequest>();
        private readonly object _sync = new object();

        /// <param name="baseUrl">The server address from the caller's setting, e.g. "http://localhost:8765/".</param>
        public GameServerStandIn(string baseUrl)
        {
            BaseUrl = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
            _listener.Prefixes.Add(BaseUrl);
            Answer("POST", CrashReportsPath, 200, "{}");
        }

        public string BaseUrl { get; }

        public IReadOnlyList<ReceivedRequest> Requests
        {
            get { lock (_sync) return _requests.ToArray(); }
        }

        /// <summary>Sets the answer to a method and path (a later call replaces an earlier one).</summary>
        public void Answer(string method, string path, int status, string body)
        {
            lock (_sync) _answers[(method.ToUpperInvariant(), path)] = (status, body);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(ServeAsync);
        }

        /// <summary>Waits until a request that matches has arrived (or the timeout passed) and returns it, or null.</summary>
        public async Task<ReceivedRequest> WaitForRequestAsync(Func<ReceivedRequest, bool> match, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            while (DateTime.UtcNow < deadline)
            {
                var request = Requests.FirstOrDefault(match);
                if (request != null)
                    return request;
                await Task.Delay(20);
            }
            return null;
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                var request = context.Request;
                string body;
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                    body = await reader.ReadToEndAsync();

                var path = request.Url.AbsolutePath;
                (int Status, string Body) answer;
                lock (_sync)
                {
                    _requests.Add(new ReceivedRequest
                    {
                        Method = request.HttpMethod,
                        Path = path,
                        Headers = request.Headers.AllKeys.ToDictionary(k => k, k => request.Headers[k], StringComparer.OrdinalIgnoreCase),
                        Body = body
                    });
                    if (!_answers.TryGetValue((request.HttpMethod.ToUpperInvariant(), path), out answer))
                        answer = (404, string.Empty);
                }

                var bytes = Encoding.UTF8.GetBytes(answer.Body);
                context.Response.StatusCode = answer.Status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }
    }
}
