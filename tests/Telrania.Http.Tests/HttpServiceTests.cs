/*
 * Checks HttpService.GetStringResponseAsync end to end against a loopback HttpListener. Request
 * headers and content reach the server, and status, body and response headers come back in the
 * result. Failures before any reply are sorted apart: a refused connection raises
 * NoResponseException, and a url that cannot be parsed raises InvalidOperationException.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Telrania.Http;
using Telrania.Http.Exceptions;
using Telrania.Http.Request;
using Xunit;

namespace Telrania.Http.Tests
{
    public class HttpServiceTests
    {
        /// <summary>
        /// Port 0 makes the OS choose a free port, which is released at once for the listener or
        /// the refusal test to use.
        /// </summary>
        private static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        [Fact]
        public async Task GetSendsHeadersAndReturnsStatusAndBodyOfTheLoopbackServer()
        {
            var url = $"http://127.0.0.1:{FreePort()}/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The server runs as a task that is awaited after the call, so an exception inside it
            // fails the test.
            var served = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var body = Encoding.UTF8.GetBytes("hello " + context.Request.Headers["X-Player"]);
                context.Response.StatusCode = 201;
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });

            var request = new HttpRequest(Request.HttpMethod.Get, url + "lobby");
            // Header values are arrays; the server reads the single value back as "ann".
            request.Headers["X-Player"] = new[] { "ann" };
            var response = await new HttpService(() => new HttpClient()).GetStringResponseAsync(request, CancellationToken.None);
            await served;

            // The 201 comes back unchanged as a plain int, not mapped to success or failure.
            Assert.Equal(201, response.StatusCode);
            Assert.Equal("hello ann", response.Content);
        }

        [Fact]
        public async Task PostSendsItsContentWithMediaTypeAndExposesTheResponseHeaders()
        {
            var url = $"http://127.0.0.1:{FreePort()}/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var served = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                using var reader = new System.IO.StreamReader(context.Request.InputStream);
                var body = Encoding.UTF8.GetBytes(context.Request.ContentType + " " + await reader.ReadToEndAsync());
                // The header must be set before the body is written, because HttpListener sends
                // headers with the first write.
                context.Response.Headers["X-Session"] = "s-7";
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });

            // RequestContent carries raw bytes, a media type and a charset, which the server sees
            // combined as "application/json; charset=utf-8".
            var request = new HttpRequest(Request.HttpMethod.Post, url + "views",
                new RequestContent(Encoding.UTF8.GetBytes("{\"a\":1}"), "application/json", "utf-8"));
            var response = await new HttpService(() => new HttpClient()).GetStringResponseAsync(request, CancellationToken.None);
            await served;

            Assert.Equal("application/json; charset=utf-8 {\"a\":1}", response.Content);
            Assert.Equal(new[] { "s-7" }, response.Headers["X-Session"]);
        }

        [Fact]
        public async Task RefusedConnectionIsReportedAsNoResponse()
        {
            // Nothing listens on the released port, so no HTTP reply can arrive.
            var request = new HttpRequest(Request.HttpMethod.Get, $"http://127.0.0.1:{FreePort()}/");
            await Assert.ThrowsAsync<NoResponseException>(() => new HttpService(() => new HttpClient()).GetStringResponseAsync(request, CancellationToken.None));
        }

        [Fact]
        public async Task MalformedUrlIsReportedAsInvalidOperation()
        {
            // The text is not an absolute URI, so the request fails before any connection is
            // tried.
            var request = new HttpRequest(Request.HttpMethod.Get, "not a url");
            await Assert.ThrowsAsync<InvalidOperationException>(() => new HttpService(() => new HttpClient()).GetStringResponseAsync(request, CancellationToken.None));
        }
    }
}
