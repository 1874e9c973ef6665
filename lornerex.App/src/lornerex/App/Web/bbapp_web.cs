/*
 * Posts JSON requests to an HTTP API and turns every failure into bbHttpAPIException. CallAsync
 * serializes the request with the shared camel-case options, sends it, rejects non-success
 * statuses, deserializes the typed response and rethrows any nonzero ErrorCode it carries. A
 * server can fill a response's error fields with SetException, and the client then raises the same
 * code and message through CheckException.
 */
using lornerex.App.Localization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace lornerex.App.Web
{
	public static class bbHttpSettings
	{
		public static readonly JsonSerializerOptions JsonWeb = new()
		{
			PropertyNameCaseInsensitive = true,
			PropertyNamingPolicy = JsonNamingPolicy.CamelCase
		};
	}
	public class bbHttpAPIException : Exception
	{
		public int ErrorCode { get; }
		public bbHttpAPIException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
		/// <summary>
		/// Codes that are not given explicitly default to 1, the same generic code SetException
		/// uses for other exception types; 0 means success.
		/// </summary>
		public bbHttpAPIException(string message) : base(message) { ErrorCode = 1; }
		public bbHttpAPIException(string message, Exception innerException) : base(message, innerException) { ErrorCode = 1; }
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class bbHttpAPIRequest
	{

	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class bbHttpAPIResponse
	{
		public bool OK => ErrorCode == 0;
		public int ErrorCode { get; set; }
		public string ErrorMessage { get; set; }
		public string ExceptionType { get; set; }
		public string StackTrace { get; set; }

		public void SetException(Exception ex)
		{
			if (ex is bbHttpAPIException bbex)
			{
				ErrorCode = bbex.ErrorCode;
			}
			else
			{
				ErrorCode = 1;
			}
			ErrorMessage = ex.Message;
			ExceptionType = ex.GetType().Name;
		}
		public void CheckException()
		{
			if (ErrorCode != 0)
			{
				throw new bbHttpAPIException(ErrorCode, ErrorMessage);
			}
		}
	}
	public class bbHttpMethod<TRequest, TResponse>
		   where TRequest : bbHttpAPIRequest
		   where TResponse : bbHttpAPIResponse
	{
		public string RelativeUri { get; }

		public bbHttpMethod(string relativeUri)
		{
			RelativeUri = relativeUri;
		}

		public async Task<TResponse> CallAsync(HttpClient client, TRequest request, Dictionary<string, string> headers = null)
		{
			HttpResponseMessage response;
			try
			{
				var content = new StringContent(JsonSerializer.Serialize(request, bbHttpSettings.JsonWeb), Encoding.UTF8, "application/json");
				// The request is always POST, and RelativeUri is resolved against the client's
				// BaseAddress.
				var httpreq = new HttpRequestMessage(HttpMethod.Post, RelativeUri);
				httpreq.Content = content;
				if (headers != null)
				{
					foreach (var kvp in headers)
					{
						httpreq.Headers.Add(kvp.Key, kvp.Value);
					}
				}
				response = await client.SendAsync(httpreq);
			}
			catch (Exception ex)
			{
				// Only failures while building or sending the request are wrapped here, all with
				// code 1 and the original as the inner exception.
				throw new bbHttpAPIException("Failed to make API request", ex);
			}

			if (!response.IsSuccessStatusCode)
			{
				// The HTTP status becomes the error code, e.g. 404 with its reason phrase.
				throw new bbHttpAPIException((int)response.StatusCode, response.ReasonPhrase);
			}
			var responseObj = JsonSerializer.Deserialize<TResponse>(await response.Content.ReadAsStringAsync(), bbHttpSettings.JsonWeb);

			if (responseObj == null)
			{
				throw new bbHttpAPIException("Failed to deserialize response");
			}

			// A successful HTTP reply can still carry an API error; this throws it with the
			// server's code.
			responseObj.CheckException();
			return responseObj;
		}

		public async Task<TResponse> CallAsync(bbHttpSharedClient client, TRequest request, Dictionary<string, string> headers = null)
		{
			return await CallAsync(client.GetClient(), request, headers);
		}
	}
}
