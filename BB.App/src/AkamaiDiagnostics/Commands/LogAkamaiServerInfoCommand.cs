/*
 * Fetches a diagnostics page from the configured info server and reports the text found inside it
 * as a warning log and a reportable error. ExecuteAsync returns without reporting when diagnostics
 * are off, no URL is set, the response is unsuccessful, or no text can be extracted. The text
 * comes from the first div with id content, and the body element is used when that div cannot be
 * found.
 */
using System;
using System.Threading.Tasks;
using BB.App.AkamaiDiagnostics.Common;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Core.Http;
using Telrania.Http;
using Telrania.Http.Request;
using XLog;

namespace BB.App.AkamaiDiagnostics.Commands
{
    internal class LogAkamaiServerInfoCommand : ILogAkamaiServerInfoCommand
    {
        private readonly IHttpService _httpService;
        private readonly IErrorHandler _errorHandler;
        private readonly IAkamaiDiagnosticsSettings _akamaiDiagnosticsSettings;
        private static readonly Logger Log = LogManager.Default.GetLogger("LogAkamaiServerInfoCommand");

        public LogAkamaiServerInfoCommand(IHttpService httpService, IErrorHandler errorHandler, IAkamaiDiagnosticsSettings akamaiDiagnosticsSettings)
        {
            _httpService = httpService;
            _errorHandler = errorHandler;
            _akamaiDiagnosticsSettings = akamaiDiagnosticsSettings;
        }

        public async Task ExecuteAsync()
        {
            // Both checks run before any network call. A null or empty URL, which the overridable
            // settings produce when the key is absent, leaves nothing to fetch.
            if (!_akamaiDiagnosticsSettings.IsEnabled || string.IsNullOrEmpty(_akamaiDiagnosticsSettings.InfoServerUrl))
            {
                return;
            }

            var request = new HttpRequest(
                HttpMethod.Get,
                _akamaiDiagnosticsSettings.InfoServerUrl,
                placement: RequestPlacement.Cookies,
                contentType: "application/x-www-form-urlencoded");

            var response = await _httpService.GetStringResponse(request);

            if (!response.IsSuccessful)
            {
                return;
            }

            string responseContent = response.GetResult();
            // This is an ordinal text search, not HTML parsing: "<body><div id=\"content\"> info
            // </div></body>" yields "info". The body fallback runs only when the div lookup
            // returns null. An empty div gives an empty string, which skips the fallback and
            // reports nothing.
            string infoContents = ResolveSubstringBetween(responseContent, "<div id=\"content\">", "</div>")
                                  ?? ResolveSubstringBetween(responseContent, "<body>", "</body>");

            if (!string.IsNullOrEmpty(infoContents))
            {
                ReportLog(infoContents);
            }
        }

        /// <summary>
        /// Returns the trimmed text between the first start marker and the next end marker after
        /// it, or null when either marker is missing. A nested closing tag ends the match early.
        /// </summary>
        private static string ResolveSubstringBetween(string content,  string start, string end)
        {
            int startIndex = content.IndexOf(start, StringComparison.Ordinal);

            if (startIndex < 0)
            {
                return null;
            }

            // Searching for the end marker only after the start marker stops an earlier occurrence
            // from matching.
            int startIndexWithOffset = startIndex + start.Length;
            int endIndex = content.IndexOf(end, startIndexWithOffset, StringComparison.Ordinal);

            if (endIndex < 0)
            {
                return null;
            }

            return content.Substring(startIndexWithOffset, endIndex - startIndexWithOffset).Trim();
        }

        private void ReportLog(string message)
        {
            Log.Warn(message);
            // Code 19401 separates server info reports from the per-response header reports.
            _errorHandler.Handle(new ReportableError(19401, message));
        }
    }
}
