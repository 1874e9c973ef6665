using BB.App.AkamaiDiagnostics.Common;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using XLog;
using System.Collections.Generic;

namespace BB.App.AkamaiDiagnostics
{
    internal class AkamaiDiagnosticsProcessor : IAkamaiDiagnosticsProcessor
    {
        private readonly IAkamaiDiagnosticsSettings _akamaiDiagnosticsSettings;
        private readonly IErrorHandler _errorHandler;
        private static readonly Logger Log = LogManager.Default.GetLogger("AkamaiDiagnosticsProcessor");
        /// <summary>
        /// Header names are matched without regard to case, so a response header sent as "x-cache"
        /// still counts.
        /// </summary>
        private static readonly HashSet<string> CatchingResponseHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "X-Cache",
            "X-Cache-Key",
            "X-Cache-Key-Extended-Internal-Use-Only",
            "X-True-Cache-Key",
            "X-Akamai-Session-Info",
            "X-Serial",
            "X-Check-Cacheable",
            "X-Akamai-Request-ID",
            "X-Akamai-Pragma-Client-IP"
        };

        public AkamaiDiagnosticsProcessor(IAkamaiDiagnosticsSettings akamaiDiagnosticsSettings, IErrorHandler errorHandler)
        {
            _akamaiDiagnosticsSettings = akamaiDiagnosticsSettings;
            _errorHandler = errorHandler;
        }

        public bool PrepareRequest(HttpRequestMessage httpRequestMessage)
        {
            bool isEnabled = _akamaiDiagnosticsSettings.IsEnabled;

            if (isEnabled)
            {
                foreach (string headerName in _akamaiDiagnosticsSettings.RequestPragmaHeaders)
                {
                    httpRequestMessage.Headers.Pragma.Add(new System.Net.Http.Headers.NameValueHeaderValue(headerName));
                }
            }

            return isEnabled;
        }

        public void ProcessResponse(HttpResponseMessage httpResponseMessage)
        {
            // Only the response headers collection is searched, not content headers. A matched
            // header keeps all of its values.
            var responseHeaders = httpResponseMessage.Headers
                                                     .Where(h => CatchingResponseHeaders.Contains(h.Key))
                                                     .ToList();

            // Nothing is logged or reported when none of the watched headers came back.
            if (responseHeaders.Count == 0)
            {
                return;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine($"Request url: {httpResponseMessage.RequestMessage.RequestUri}");
            stringBuilder.AppendLine("Akamai headers:");

            foreach (var header in responseHeaders)
            {
                // Each value gets its own line, so a header with two values appears as two "Name:
                // value" lines.
                foreach (string headerValue in header.Value)
                {
                    stringBuilder.AppendLine($"{header.Key}: {headerValue}");
                }
            }

            var message = stringBuilder.ToString();

            ReportLog(message);
        }

        private void ReportLog(string message)
        {
            Log.Trace(message);
            // Code 19400 marks these per-response header reports, while the server info command
            // reports under 19401.
            _errorHandler.Handle(new ReportableError(19400, message));
        }
    }
}
