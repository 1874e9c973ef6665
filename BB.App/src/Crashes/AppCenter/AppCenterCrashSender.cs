/*
 * Posts one report DTO as compact JSON to the configured endpoint and turns every failure into an
 * exception carrying the elapsed request time. SendAsync times the call, and SendInternalAsync
 * creates a fresh HttpClient from the factory for each request, disposing it with the content and
 * response. CreateHttpContent serializes the DTO and adds the app identifier and installation id
 * as headers. Transport failures and non-success statuses end in different exception types, which
 * the error-handling decorator logs differently.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BB.App.Crashes.AppCenter.Dto;
using BB.Crashes.Communication;
using Newtonsoft.Json;

namespace BB.App.Crashes.AppCenter
{
	internal sealed class AppCenterCrashSender : IAppCenterCrashSender
	{
		private readonly string _appIdentifier;
		private readonly string _installationId;
		private readonly string _endpointUrl;
		private readonly Func<HttpClient> _httpClientFactory;

		/// <summary>
		/// Outcome of one POST: a failure keeps the status code and response body so SendAsync can
		/// report them, and a success leaves both at their defaults.
		/// </summary>
		private sealed class ResponseResult
		{
			public readonly bool Succeeded;
			public readonly string Body;
			public readonly HttpStatusCode StatusCode;


			private ResponseResult(bool succeeded, string body, HttpStatusCode statusCode)
			{
				Succeeded = succeeded;
				Body = body;
				StatusCode = statusCode;
			}

			public static ResponseResult Success() => new ResponseResult(true, null, default(HttpStatusCode));

			public static ResponseResult Fail(string body, HttpStatusCode statusCode) => new ResponseResult(false, body, statusCode);
		}

		public AppCenterCrashSender(string appIdentifier, string installationId, string endpointUrl, Func<HttpClient> httpClientFactory)
		{
			_appIdentifier = appIdentifier;
			_installationId = installationId;
			_endpointUrl = endpointUrl;
			_httpClientFactory = httpClientFactory;
		}

		public async Task SendAsync(AppCenterReportDto dto)
		{
			var requestStopwatch = Stopwatch.StartNew();

			ResponseResult responseResult;

			// Any exception from building, serializing or posting the request is wrapped here with
			// the time spent so far.
			try
			{
				responseResult = await SendInternalAsync(dto).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				var message = "Fail to send request. " + GetErrorMessage(dto);
				var testException = new CrashReporterHttpException(message, requestStopwatch.Elapsed, e);
				throw testException;
			}

			// Thrown outside the try, so a rejected response is not rewrapped as a transport
			// failure.
			if (!responseResult.Succeeded)
			{
				var message = "Unsuccessful response. " + GetErrorMessage(dto) + ".";
				var exception = new CrashReporterResponseException(
					message,
					responseResult.Body,
					responseResult.StatusCode,
					requestStopwatch.Elapsed
				);

				throw exception;
			}
		}

		private async Task<ResponseResult> SendInternalAsync(AppCenterReportDto dto)
		{
			using (var content = CreateHttpContent(dto))
			using (var httpClient = _httpClientFactory())
			using (var response = await httpClient.PostAsync(_endpointUrl, content).ConfigureAwait(false))
			{
				// The body is read only on failure, before the response is disposed at the end of
				// the using block.
				if (!response.IsSuccessStatusCode)
				{
					string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					return ResponseResult.Fail(body, response.StatusCode);
				}
			}

			return ResponseResult.Success();
		}

		private HttpContent CreateHttpContent(AppCenterReportDto dto)
		{
			// Null fields are left out of the JSON, so optional DTO fields such as threads or
			// timestamp are sent only when set.
			var settings = new JsonSerializerSettings
			{
				Formatting = Newtonsoft.Json.Formatting.None,
				NullValueHandling = NullValueHandling.Ignore
			};

			string serializedDto = JsonConvert.SerializeObject(dto, settings);
			var content = new StringContent(serializedDto, Encoding.UTF8, "application/json");

			content.Headers.Add("app-secret", _appIdentifier);
			content.Headers.Add("install-id", _installationId);

			return content;
		}

		private static string GetErrorMessage(AppCenterReportDto dto)
		{
			// Lists the report's log types, for example "managedError,errorAttachment" for a crash
			// with one attachment; dto.logs must be non-null here.
			string dtoTypes = string.Join(",", dto.logs.Select(log => log.type));
			string requestError = "App center request error (" + dtoTypes + ").";

			return requestError;
		}
	}
}
