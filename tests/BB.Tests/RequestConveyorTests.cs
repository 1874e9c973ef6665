/*
 * Sends one request through BingoRequestConveyor, with a retry step, to a local HttpListener. The
 * first call receives 503 and the retry receives a JSON profile. The test checks the parsed
 * profile, and that both calls had the same method, path and body. The other collaborators do
 * little: the logger and event stream do nothing, the network monitor always reports Wifi, and
 * LocalServer points URI resolution at the listener's prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Exceptions;
using ApiCommunication.Logger;
using ApiCommunication.Network;
using BB.ApiCommunication;
using BB.Networking;
using BB.Utils;
using Core.Http;
using Core.Network;
using EventStream;
using Xunit;

namespace BB.Tests
{
    public class RequestConveyorTests
    {
        public class Profile
        {
            public string name;
            public int coins;
        }

        /// <summary>
        /// Reads the body as the requested type, with no envelope.
        /// </summary>
        private class BodyCommunicator : IServerCommunicator
        {
            public UniformResponse<T> ProcessResponse<T>(Func<Type, object> responseDataDelegate)
            {
                return new UniformResponse<T>((T)responseDataDelegate(typeof(T)));
            }
        }

        private class LocalServer : IServerSettings
        {
            public string Version => "1";
            public string Path { get; set; }
            public string ClientVersionForServer => "1";
        }

        private class QuietLogger : IApiLogger
        {
            public void OnStart(RpcAddress rpcAddress, object request) { }
            public void OnExecuted(HttpResponse<string> response) { }
            public void OnProcessed<T>(RpcAddress rpcAddress, object request, HttpResponse<string> response, UniformResponse<T> apiResponse) { }
            public void OnInvalidResponse(RpcAddress rpcAddress, object request, HttpResponse<string> response, InvalidResponseException ex) { }
        }

        private class NoEvents : IEventStream
        {
            public void SendAsync(Event eventToSend) { }
            public void Flush() { }
        }

        private class RetrySettings : IClientHttpSettings
        {
            public HttpSettings CoreHttpSettings { get; } = new HttpSettings();
            public int[] MinimalResponseTimesInMs { get; } = { 20 };
            public int NetworkCheckIntervalMs => 10;
        }

        private class Online : INetworkStatusMonitor
        {
            /// <summary>
            /// Always Wifi, and Changed is never raised here, so the retry step never sees the
            /// network drop.
            /// </summary>
            public NetworkStatus Status => new NetworkStatus(NetworkConnection.Wifi);
            public event Action<NetworkStatus, NetworkStatus> Changed = delegate { };
            public void Check() { }
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free port; stopping the probe releases it for the
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public async Task Conveyor_retries_a_failed_request_and_returns_the_servers_answer()
        {
            var port = FreePort();
            // HttpListener prefixes must end with a slash.
            var prefix = $"http://127.0.0.1:{port}/";
            var bodies = new List<string>();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                var serving = Task.Run(async () =>
                {
                    // Serves exactly two requests, the failure and the retry; awaiting serving
                    // later ensures both were handled.
                    for (var i = 0; i < 2; i++)
                    {
                        var context = await listener.GetContextAsync();
                        using (var reader = new StreamReader(context.Request.InputStream))
                            bodies.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + await reader.ReadToEndAsync());
                        // The first call fails, so only the retry is answered.
                        context.Response.StatusCode = i == 0 ? 503 : 200;
                        var answer = Encoding.UTF8.GetBytes(i == 0 ? "busy" : "{\"name\":\"Ann\",\"coins\":5}");
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        // Closing the response sends it to the client.
                        context.Response.Close();
                    }
                });

                var manager = new ApiRequestManager(new JsonFormatter(new ThreadGuard(null)),
                    new UriResolver(new LocalServer { Path = prefix }), new QuietLogger(),
                    new DefaultHttpClientConfigurator(), () => new HttpClient(),
                    new HttpResponseHeadersProvider(), new NoEvents());
                var conveyor = new BingoRequestConveyor(manager,
                    new IRequestConveyorStep[] { new RepeatRequestConveyorStep(new RetrySettings(), new Online()) });

                // With RequestPlacement.Body, the parameters from the delegate travel in the body;
                // the assert shows them as userId=7.
                var profile = await conveyor.MakeRequestAsync<Profile>(
                    new RpcAddress(new BodyCommunicator(), "user/profile", RequestPlacement.Body),
                    () => new Dictionary<string, object> { { "userId", 7 } },
                    new RequestExecutionParams(true));

                await serving;
                Assert.Equal("Ann", profile.name);
                Assert.Equal(5, profile.coins);
                // Two identical entries show that the retry resends the very same request.
                Assert.Equal(new[] { "POST /user/profile userId=7", "POST /user/profile userId=7" }, bodies);
            }
        }
    }
}
