/*
 * Posts a crash report as JSON to a configured endpoint and logs any failure instead of rethrowing
 * it. SendAsync builds the body through CreateHttpContent, gets a fresh HttpClient from the
 * injected factory for each call and disposes it afterwards, then treats a non-success status as
 * an error. On failure it logs the comma-joined types of the report's log entries and, only when
 * debug logging is on, the whole serialized report.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BB.Crashes.AppCenter.Dto;
using BB.Logging;
using Newtonsoft.Json;
using XLog;

namespace BB.Crashes
{
    internal sealed class CrashSender
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("CrashSender", LogCategory.Core);

        private readonly string _appIdentifier;
        private readonly string _installationId;
        private readonly string _endpointUrl;

        /// <summary>
        /// Invoked once per SendAsync call, and the client it returns is disposed as soon as that
        /// request ends, so it must hand out an instance the caller may dispose.
        /// </summary>
        private readonly Func<HttpClient> _httpClientFactory;

        public CrashSender(string appIdentifier, string installationId, string endpointUrl, Func<HttpClient> httpClientFactory)
        {
            _appIdentifier = appIdentifier;
            _installationId = installationId;
            _endpointUrl = endpointUrl;
            _httpClientFactory = httpClientFactory;
        }

        public async Task SendAsync(AppCenterReportDto dto)
        {
            try
            {
                var httpContent = CreateHttpContent(dto);
                using (var httpClient = _httpClientFactory())
                {
                    var response = await httpClient.PostAsync(_endpointUrl, httpContent);
                    Log.DebugFormat("Response: {0}", response);
                    // Throws for a non-2xx status, which lands in the catch below, so callers get
                    // a completed task whether or not the upload succeeded.
                    response.EnsureSuccessStatusCode();
                }
            }
            catch (Exception ex)
            {
                // Summarizes the failed report as a list such as "a,b" built from each log entry's
                // type, so the warning says what was lost without dumping the whole payload.
                var types = string.Join(",", dto.logs.Select(log => log.type));
                Log.Warn("Request error (" + $"{types}" + ")", ex);

                if (Log.IsDebugEnabled)
                {
                    var serialized = JsonConvert.SerializeObject(dto);
                    Log.Debug($"{serialized}");
                }
            }
        }

        private HttpContent CreateHttpContent(AppCenterReportDto dto)
        {
            // Nulls are omitted and output is compact, so the body carries only fields that were
            // set; the debug dump in SendAsync uses default settings and so also shows null
            // fields.
            var serializeSettings = new JsonSerializerSettings
            {
                Formatting = Formatting.None,
                NullValueHandling = NullValueHandling.Ignore,
            };
            var json = JsonConvert.SerializeObject(dto, serializeSettings);
            // The app identifier and installation id are sent as the app-secret and install-id
            // headers on the content itself, not as default headers on the client.
            var content = new StringContent(json, Encoding.UTF8, "application/json")
            {
                Headers =
                {
                    { "app-secret", _appIdentifier },
                    { "install-id", _installationId },
                },
            };
            return content;
        }
    }
}
