/*
 * Sends HTTP requests built from HttpRequest objects and turns the replies into the library's own
 * response types, creating and disposing a fresh HttpClient from the injected factory on every
 * call. Two failure styles exist side by side: the GetStringResponse, GetStreamResponse and
 * GetByteArrayResponse family go through GetResponseAsync, which never throws and stores any
 * exception in the returned HttpResponse<T>, while GetStringResponseAsync goes through SendAsync,
 * which throws typed exceptions instead. Both paths build and send the message through
 * SendAsyncImpl, then dispose the HttpResponseMessage once its content has been read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Telrania.Http.Exceptions;
using Telrania.Http.Request;
using Telrania.Http.Response;
using Core.Http;

namespace Telrania.Http
{
    public class HttpService : IHttpService
    {
	    private readonly Func<HttpClient> _createClient;

	    /// <summary>
	    /// The factory is called once per request, and SendAsyncImpl disposes each client it
	    /// returns, so the factory must hand out a client that may be disposed after a single use.
	    /// </summary>
	    public HttpService(Func<HttpClient> createClient)
		{
			_createClient = createClient;
		}

		public async Task<HttpResponseWithStringContent> GetStringResponseAsync(HttpRequest request, CancellationToken cancellationToken)
		{
			return await SendAsync(request, CreateResponseWithStringContent, cancellationToken).ConfigureAwait(false);
		}

		public Task<HttpResponse<string>> GetStringResponse(HttpRequest request, CancellationToken cancellationToken = default, Action<HttpClient> configureClient = null)
		{
			return GetResponseAsync(request, c => c.ReadAsStringAsync(), cancellationToken, configureClient);
		}

		/// <summary>
		/// Shortcut with no token and no client setup, which always asks for a non-success status
		/// to be treated as a failure.
		/// </summary>
		public Task<HttpResponse<string>> GetStringResponse(Request.HttpMethod method, string uri, object nonEncodedBody = null)
		{
			return GetStringResponse(new HttpRequest(method, uri, nonEncodedBody, ensureSuccessStatusCode: true));
		}

		public Task<HttpResponse<Stream>> GetStreamResponse(HttpRequest request, CancellationToken cancellationToken = default, Action<HttpClient> configureClient = null)
		{
			// The body is buffered into a MemoryStream because the underlying response is disposed
			// before the caller gets the stream.
			return GetResponseAsync<Stream>(request, async c => new MemoryStream(await c.ReadAsByteArrayAsync().ConfigureAwait(false)), cancellationToken, configureClient);
		}

		public Task<HttpResponse<Stream>> GetStreamResponse(Request.HttpMethod method, string uri, object nonEncodedBody = null)
		{
			return GetStreamResponse(new HttpRequest(method, uri, nonEncodedBody, ensureSuccessStatusCode: true));
		}

		public Task<HttpResponse<byte[]>> GetByteArrayResponse(HttpRequest request, CancellationToken cancellationToken = default, Action<HttpClient> configureClient = null)
		{
			return GetResponseAsync(request, c => c.ReadAsByteArrayAsync(), cancellationToken, configureClient);
		}

		/// <summary>
		/// Catches every failure into the response, with the status and headers if they arrived.
		/// </summary>
		private async Task<HttpResponse<T>> GetResponseAsync<T>(HttpRequest request, Func<HttpContent, Task<T>> read, CancellationToken cancellationToken, Action<HttpClient> configureClient)
		{
			// Elapsed time covers sending, reading the body and the status check, and is recorded
			// on both the success and failure results.
			var stopwatch = Stopwatch.StartNew();
			// Declared outside the try so the catch can still report status and headers when the
			// failure happens after they arrived, for example on a non-success status.
			System.Net.HttpStatusCode? statusCode = null;
			Core.Http.HttpResponseHeaders headers = null;
			try
			{
				using (var response = await SendAsyncImpl(request, cancellationToken, configureClient).ConfigureAwait(false))
				{
					statusCode = response.StatusCode;
					headers = new Core.Http.HttpResponseHeaders(response.Headers.Concat(response.Content.Headers));
					// The body is read before the status check, so with EnsureSuccessStatusCode
					// set a 404 still records its status and headers, but the read body is
					// discarded when the check throws.
					var result = await read(response.Content).ConfigureAwait(false);
					if (request.EnsureSuccessStatusCode)
					{
						response.EnsureSuccessStatusCode();
					}

					return new HttpResponse<T>(request, result, stopwatch.ElapsedMilliseconds, statusCode, headers);
				}
			}
			catch (Exception e)
			{
				return new HttpResponse<T>(request, e, stopwatch.ElapsedMilliseconds, statusCode, headers);
			}
		}

		private async Task<TResponse> SendAsync<TResponse>(HttpRequest request, Func<HttpRequest, HttpResponseMessage, IDictionary<string, ICollection<string>>, Task<TResponse>> createResponseWithContent, CancellationToken cancellationToken)
		{
			try
			{
				using (var response = await SendAsyncImpl(request, cancellationToken).ConfigureAwait(false))
				{
					// A response can complete just as the caller cancels; this throws instead of
					// reading the content, and the throw is rethrown by the
					// OperationCanceledException handler below.
					cancellationToken.ThrowIfCancellationRequested();

					var responseHeaders = CopyHeaders(response);

					try
					{
						return await createResponseWithContent(request, response, responseHeaders).ConfigureAwait(false);
					}
					catch (ObjectDisposedException)
					{
						// Rethrown as is so the outer handler maps it to InvalidOperationException
						// rather than IncompleteResponseException.
						throw;
					}
	                catch (Exception e)
	                {
		                // Once a response has arrived, read failures carry its status and headers
		                // in this exception, which the outer handler lets through unwrapped.
		                throw new IncompleteResponseException("Could not read HTTP message content.", new HttpResponse((int)response.StatusCode, request, responseHeaders), e);
					}
				}
			}
			catch (IncompleteResponseException)
			{
				throw;
			}
			catch (OperationCanceledException e)
			{
				// OperationCanceledException is the base exception type for TaskCanceledException thrown from HttpClient implementation if the operation was canceled due internal timeout
				if (cancellationToken.IsCancellationRequested)
				{
					throw;
				}

				throw new NoResponseException("Operation canceled by third party.", e);
			}
			catch (ObjectDisposedException e)
			{
				throw new InvalidOperationException("HTTP client is disposed.", e);
			}
			catch (ArgumentException e)
			{
				// This also covers the ArgumentException from GetHttpMethod for an unsupported
				// method.
				throw new InvalidOperationException("Arguments exception is thrown by HttpClient implementation.", e);
			}
			catch (HttpRequestException e)
			{
				throw new NoResponseException("HTTP request failed.", e);
			}
			catch (UriFormatException e)
			{
				throw new InvalidOperationException("The format of the URI could not be determined.", e);
			}
			catch (Exception e)
			{
				throw new NoResponseException("Unknown error.", e);
			}
		}

		private async Task<HttpResponseMessage> SendAsyncImpl(HttpRequest request, CancellationToken cancellationToken, Action<HttpClient> configureClient = null)
		{
			var message = new HttpRequestMessage
			{
				RequestUri = new Uri(request.Url),
				Method = GetHttpMethod(request.HttpMethod)
			};

			// The client and content are disposed when this method returns, after SendAsync has
			// completed; the response message is returned to the caller, who must dispose it.
			using (var client = _createClient())
			using (var content = CreateContent(request.Content))
			{
				// Runs before the message is sent, so settings applied here, such as timeouts or
				// default headers, take effect for this request.
				configureClient?.Invoke(client);
				message.Content = content;

				foreach (var h in request.Headers)
				{
					message.Headers.Add(h.Key, h.Value);
				}

				return await client.SendAsync(message, cancellationToken).ConfigureAwait(false);
			}
		}

		private System.Net.Http.HttpMethod GetHttpMethod(Request.HttpMethod httpMethod)
		{
			switch (httpMethod)
			{
				case Request.HttpMethod.Delete:
					return System.Net.Http.HttpMethod.Delete;
				case Request.HttpMethod.Get:
					return System.Net.Http.HttpMethod.Get;
				case Request.HttpMethod.Post:
					return System.Net.Http.HttpMethod.Post;
				case Request.HttpMethod.Put:
					return System.Net.Http.HttpMethod.Put;
				default:
					// Only Delete, Get, Post and Put are mapped; any other value fails here before
					// anything is sent.
					throw new ArgumentException($"Http method {httpMethod} not supported.");
			}
		}

		private static System.Net.Http.HttpContent CreateContent(RequestContent requestContent)
        {
            // A null request content sends the message with no body.
            if (requestContent == null)
            {
                return null;
            }

			// The media type and charset become the Content-Type header; for example
			// "application/json" with charset "utf-8" gives application/json; charset=utf-8.
			return new ByteArrayContent(requestContent.Content)
			{
				Headers = { ContentType = new MediaTypeHeaderValue(requestContent.MediaType) { CharSet = requestContent.Charset } }
			};
	    }

		/// <summary>
		/// Merges message headers and content headers into one dictionary, with each value list
		/// copied so it outlives the response.
		/// </summary>
		private static IDictionary<string, ICollection<string>> CopyHeaders(HttpResponseMessage message)
		{
			var responseHeaders = new Dictionary<string, ICollection<string>>();

			foreach (var h in message.Headers)
			{
				responseHeaders.Add(h.Key, h.Value.ToList());
			}

			if (message.Content != null)
			{
				foreach (var h in message.Content.Headers)
				{
					// Dictionary.Add throws if a content header name is already present from the
					// message headers.
					responseHeaders.Add(h.Key, h.Value.ToList());
				}
			}

			return responseHeaders;
		}

		private async Task<HttpResponseWithStringContent> CreateResponseWithStringContent(HttpRequest request, HttpResponseMessage responseMessage, IDictionary<string, ICollection<string>> headers)
		{
			// A response with no content yields an empty string rather than null.
			var content = string.Empty;
			if (responseMessage.Content != null)
			{
				content = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
			}

			return new HttpResponseWithStringContent((int)responseMessage.StatusCode, request, headers, content);
		}
	}
}
