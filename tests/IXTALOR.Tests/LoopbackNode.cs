/*
 * Runs an HttpListener on a free loopback port and answers test traffic in a single loop.
 * WebSocket upgrades are accepted and queued for the test to take. GET and POST requests to
 * /node/poll go to the Polled and Posted callbacks, /match returns MatchResponse, and every other
 * path returns AuthStatus with AuthResponse. Every request line and body is recorded. Tests
 * exchange text frames through ReceiveText and SendText, AcceptStomp plays the handshake on a
 * taken socket, and Dispose ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IXTALOR.Tests
{
    /// <summary>
    /// A message node on 127.0.0.1 for the tests: matching (POST /match), sign-in (POST
    /// /node/auth) and a WebSocket at /node/websocket whose frames the test answers.
    /// </summary>
    internal sealed class LoopbackNode : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        public LoopbackNode()
        {
            // Binding a TcpListener to port 0 lets the system pick a free port, and the probe is
            // stopped so the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end with a slash, and this one covers every path on the
            // port.
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            // The serve loop runs on the thread pool, so the constructor returns as soon as the
            // listener has started.
            Task.Run(Serve);
        }

        public int Port { get; }
        public string BaseUrl => $"http://127.0.0.1:{Port}";

        public string MatchResponse { get; set; }
        public int AuthStatus { get; set; } = 200;
        /// <summary>
        /// The default sign-in answer names socket session s-1 and the v12.stomp sub-protocol,
        /// which match what AcceptStomp checks and what the WebSocket accept offers.
        /// </summary>
        public string AuthResponse { get; set; } =
            "{\"socketSession\":\"s-1\",\"transports\":[{\"type\":\"websocket\",\"subProtocols\":[{\"type\":\"stomp\",\"version\":\"1.2\",\"qualifiedName\":\"v12.stomp\"}]}]}";

        /// <summary>
        /// Answers a poll (GET /node/poll): a message, or 204 when null.
        /// </summary>
        public Func<string> Polled { get; set; } = () => null;
        /// <summary>
        /// Receives the body of each POST to /node/poll.
        /// </summary>
        public Action<string> Posted { get; set; } = _ => { };

        /// <summary>
        /// AcceptStomp sets this to the CONNECT frame it received, so tests can inspect its
        /// headers.
        /// </summary>
        public string LastConnectFrame { get; set; }

        /// <summary>
        /// Each entry holds the method, the path with query and the X-Player header, for example
        /// "GET /node/poll player=" when the header is absent.
        /// </summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();
        public ConcurrentQueue<string> Bodies { get; } = new ConcurrentQueue<string>();
        /// <summary>
        /// Accepted sockets wait here until TakeSocket removes one.
        /// </summary>
        public BlockingCollection<WebSocket> Sockets { get; } = new BlockingCollection<WebSocket>();

        private async Task Serve()
        {
            while (!_cts.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    // Closing the listener in Dispose makes this await throw, which ends the loop;
                    // the cancellation check alone can't wake a pending wait.
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var request = context.Request;
                Requests.Enqueue($"{request.HttpMethod} {request.Url.PathAndQuery} player={request.Headers["X-Player"]}");
                if (request.IsWebSocketRequest)
                {
                    // The socket is accepted with the v12.stomp sub-protocol and handed to the
                    // test, and the loop never reads from it.
                    var ws = await context.AcceptWebSocketAsync("v12.stomp");
                    Sockets.Add(ws.WebSocket);
                    continue;
                }

                string requestBody;
                // The body is read for every request that isn't a WebSocket upgrade, so a GET's
                // empty body is queued as well.
                using (var reader = new System.IO.StreamReader(request.InputStream))
                {
                    requestBody = await reader.ReadToEndAsync();
                    Bodies.Enqueue(requestBody);
                }

                if (request.Url.AbsolutePath == "/node/poll")
                {
                    // Only a GET consults Polled, so a POST never carries a message back.
                    var polled = request.HttpMethod == "GET" ? Polled() : null;
                    if (request.HttpMethod == "POST")
                    {
                        Posted(requestBody);
                    }
                    else if (polled == null)
                    {
                        // An empty GET poll waits 50 ms before answering, which slows a client
                        // that polls again straight away.
                        await Task.Delay(50);
                    }

                    // The status is 204 when there is no message and 200 with the UTF-8 text
                    // otherwise, so a POST always gets 204.
                    context.Response.StatusCode = polled == null ? 204 : 200;
                    await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(polled ?? string.Empty));
                    context.Response.Close();
                    continue;
                }

                // Any path other than /node/poll and /match, /node/auth included, gets the sign-in
                // answer.
                var (status, body) = request.Url.AbsolutePath == "/match" ? (200, MatchResponse) : (AuthStatus, AuthResponse);
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        public static async Task<string> ReceiveText(WebSocket socket)
        {
            var buffer = new byte[8192];
            var text = new StringBuilder();
            // A single ten-second limit covers all the frames of one message.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            WebSocketReceiveResult result;
            do
            {
                result = await socket.ReceiveAsync(buffer, timeout.Token);
                // A close frame yields null, which callers treat as the socket having closed.
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    return null;
                }

                // Fragments are appended until EndOfMessage, so a message split over several
                // frames comes back as one string.
                text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
            } while (!result.EndOfMessage);

            return text.ToString();
        }

        public static Task SendText(WebSocket socket, string text)
        {
            return socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
        }

        /// <summary>
        /// Plays the node's side of the STOMP start handshake and returns the socket.
        /// </summary>
        public async Task<WebSocket> AcceptStomp(string destination, string heartbeat = "0,0")
        {
            var socket = TakeSocket();
            var connect = await ReceiveText(socket);
            LastConnectFrame = connect;
            Assert.StartsWith("CONNECT\n", connect);
            Assert.Contains("session:s-1\n", connect);
            // A STOMP frame ends with a NUL byte after the blank line. The heart-beat header sends
            // back the value the test asked for, and "0,0" turns heart-beats off.
            await SendText(socket, $"CONNECTED\nversion:1.2\nheart-beat:{heartbeat}\n\n\0");
            var subscribe = await ReceiveText(socket);
            Assert.StartsWith("SUBSCRIBE\n", subscribe);
            // The client must subscribe to the destination the test names before the socket is
            // handed back.
            Assert.Contains($"destination:{destination}\n", subscribe);
            return socket;
        }

        public WebSocket TakeSocket()
        {
            // Waits up to ten seconds for the client's WebSocket upgrade to arrive.
            if (!Sockets.TryTake(out var socket, TimeSpan.FromSeconds(10)))
            {
                throw new TimeoutException("No WebSocket connection came in");
            }

            return socket;
        }

        public void Dispose()
        {
            // Cancelling first means the loop sees the request when closing the listener breaks
            // its pending wait.
            _cts.Cancel();
            _listener.Close();
        }
    }
}
