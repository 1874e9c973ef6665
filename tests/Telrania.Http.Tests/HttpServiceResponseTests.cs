/*
 * Exercises the HttpResponse<T> results of HttpService against one-shot HttpListener servers on
 * free loopback ports. It covers where a request's body goes for GET and for POST, and how a
 * non-2xx reply is kept as a failed response with its status and headers. It also covers how a
 * refused connection comes back inside the response as a local failure instead of being thrown.
 * Each exchange starts ServeOnceAsync before sending and awaits it afterwards, so a listener
 * handles exactly one request per call.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Core.Http;
using Telrania.Http;
using Telrania.Http.Request;
using Xunit;

namespace Telrania.Http.Tests
{
    /// <summary>
    /// The HttpResponse&lt;T&gt; methods the game's callers use, against a loopback listener.
    /// </summary>
    public class HttpServiceResponseTests
    {
        private static string FreeUrl()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            // The trailing slash lets the same string serve both as the listener prefix and as the
            // base for request urls.
            return $"http://127.0.0.1:{port}/";
        }

        /// <summary>
        /// Answers one request with the status given (also in X-Status) and a body echoing the method, the url and
        /// the body received.
        /// </summary>
        private static Task ServeOnceAsync(HttpListener listener, int status)
        {
            return Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                using var reader = new StreamReader(context.Request.InputStream);
                // The echo joins method, raw url, content type and body with single spaces. A GET
                // without content type or body therefore ends in two spaces, as the expected
                // strings show.
                var body = Encoding.UTF8.GetBytes($"{context.Request.HttpMethod} {context.Request.RawUrl} {context.Request.ContentType} {await reader.ReadToEndAsync()}");
                context.Response.StatusCode = status;
                // The status is repeated in a header so the failure test can check that response
                // headers survive a 404.
                context.Response.Headers["X-Status"] = status.ToString();
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });
        }

        [Fact]
        public async Task RequestBodyGoesIntoTheQueryOfAGetAndIntoTheContentOfAPost()
        {
            var url = FreeUrl();
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var service = new HttpService(() => new HttpClient());

            var served = ServeOnceAsync(listener, 200);
            // With RequestPlacement.Body on a GET, the object's properties are written to the
            // query as id=7&name=a%20b, with the space percent-encoded.
            var get = await service.GetStringResponse(new HttpRequest(Request.HttpMethod.GET, url + "map", new { id = 7, name = "a b" }, RequestPlacement.Body));
            await served;
            served = ServeOnceAsync(listener, 200);
            // For a POST the lambda's output becomes the content. The server sees the given media
            // type with "; charset=utf-8" appended.
            var post = await service.GetStringResponse(new HttpRequest(Request.HttpMethod.POST, url + "map", new { id = 7 }, RequestPlacement.Body,
                body => "{\"id\":7}", "application/json"));
            await served;

            Assert.Equal("GET /map?id=7&name=a%20b  ", get.GetResult());
            Assert.Equal("POST /map application/json; charset=utf-8 {\"id\":7}", post.GetResult());
            // Request.Query holds the serialized body text for a POST.
            Assert.Equal("{\"id\":7}", post.Request.Query);
            Assert.True(post.IsSuccessful);
        }

        [Fact]
        public async Task StreamOfTheMethodAndUriFormFailsOnAStatusOutside2xxButKeepsStatusAndHeaders()
        {
            var url = FreeUrl();
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var service = new HttpService(() => new HttpClient());

            var served = ServeOnceAsync(listener, 200);
            // This overload takes only a method and a url and returns the body as a stream.
            var found = await service.GetStreamResponse(Request.HttpMethod.GET, url + "assets");
            await served;
            served = ServeOnceAsync(listener, 404);
            var missing = await service.GetStreamResponse(Request.HttpMethod.GET, url + "gone");
            await served;

            Assert.Equal("GET /assets  ", new StreamReader(found.GetResult()).ReadToEnd());
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
            Assert.True(missing.IsFailed);
            Assert.False(missing.IsLocalException);
            // The lowercase key finds the X-Status header, so lookups in Headers ignore case.
            Assert.Equal(new[] { "404" }, missing.Headers["x-status"]);
            // GetResult throws synchronously; wrapping it in a lambda lets ThrowsAsync catch the
            // throw.
            await Assert.ThrowsAsync<HttpRequestException>(() => Task.FromResult(missing.GetResult()));
        }

        [Fact]
        public async Task RefusedConnectionComesBackInsideTheResponseAsALocalFailure()
        {
            // FreeUrl released its port with nothing listening on it, so the connection is
            // refused.
            var request = new HttpRequest(Request.HttpMethod.Get, FreeUrl(), placement: RequestPlacement.Url);
            var response = await new HttpService(() => new HttpClient()).GetByteArrayResponse(request, CancellationToken.None);

            // No reply arrived, so there is no status code, and the error is kept in Exception
            // instead of being thrown.
            Assert.Null(response.StatusCode);
            Assert.True(response.IsLocalException);
            Assert.IsType<HttpRequestException>(response.Exception);
        }
    }
}
