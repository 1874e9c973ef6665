/*
 * Posts a description plus log entries as a multipart form to the configured URL, splitting each
 * entry into parts of at most 8192 bytes. Exceptions inside the send are logged as a warning
 * rather than thrown, and the caller then gets a default result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Core;
using XLog;

namespace BB.Logging
{
    public class ToCardsLogSender : ILogSender
    {
        private const int MaxContentSize = 8192;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ToCardsLogSender));

        private readonly Func<HttpClient> _httpFactory;
        private readonly ICardsLogSenderSettings _settings;

        public ToCardsLogSender(Func<HttpClient> httpFactory, ICardsLogSenderSettings settings)
        {
            _httpFactory = httpFactory;
            _settings = settings;
        }

        public async Task<OperationResult<string>> SendAsync(IReadOnlyList<byte[]> logs, string description, CancellationToken cancellationToken)
        {
            var result = new OperationResult<string>();
            try {
                // A fresh client is created per call and disposed when the method ends, so setting
                // Timeout below happens before its first request.
                using var httpClient = _httpFactory();

                var content = new MultipartFormDataContent {
                    {new StringContent(description), "description"},
                };

                for (var i = 0; i < logs.Count; i++) {
                    var log = logs[i];
                    // For example, a 20000-byte entry at index 1 yields parts log1_0 and log1_1 of
                    // 8192 bytes and log1_2 of 3616 bytes. An empty entry adds no part.
                    for (var j = 0; j < log.Length; j += MaxContentSize) {
                        content.Add(new ByteArrayContent(log, j, Math.Min(MaxContentSize, log.Length - j)), "log" + i + "_" + j / MaxContentSize);
                    }
                }

                httpClient.Timeout = _settings.HttpTimeout;
                var httpResponseMessage = await httpClient.PostAsync(_settings.ServiceUrl, content, cancellationToken);

                var response = await httpResponseMessage.Content.ReadAsStringAsync();

                // The body becomes the result whatever the status code, unless cancellation was
                // requested by then, in which case the default result is kept.
                if (!cancellationToken.IsCancellationRequested) {
                    result = new OperationResult<string>(response);
                }
            }
            catch (Exception e) {
                Log.Warn(LogCategory.Network, $"Unable to post content to url {_settings.ServiceUrl}", e);
            }

            return result;
        }
    }
}
