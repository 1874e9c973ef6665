/*
 * Downloads the dynamic config over HTTP, making up to five attempts, then parses it as YAML and
 * builds it for this device before accepting it. A failed download yields a null stream rather
 * than an exception, and that null drives the retry loop; cancellation is checked between
 * attempts. The parsed config is rejected if it has no keys, if its "config:version" is lower than
 * the client version, or if it has no "end" key. Callers therefore get either a usable config or
 * an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using BB.Device;
using BB.Features;
using BB.Features.Communication.Common;
using BB.Features.Settings;
using BB.Logging;
using Core.Http;
using Telrania.Http;
using Telrania.Http.Request;
using Core.Utils;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using EventStream;
using XLog;

namespace BB.App.DynamicConfig
{
    public class DynamicConfigLoader : IDynamicConfigLoader
    {
        /// <summary>
        /// Number of download attempts made by the public LoadAsync; there is no delay between
        /// attempts.
        /// </summary>
        public const int DynamicConfigLoadRetries = 5;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DynamicConfigLoader));

        private readonly ApplicationSettings _applicationSettings;
        private readonly IEventStream _eventStream;
        private readonly HttpService _httpService;
        private readonly IDeviceInfo _deviceInfo;

        public DynamicConfigLoader(ApplicationSettings applicationSettings,
                                   IEventStream eventStream,
                                   HttpService httpService,
                                   IDeviceInfo deviceInfo)
        {
            _applicationSettings = applicationSettings;
            _eventStream = eventStream;
            _httpService = httpService;
            _deviceInfo = deviceInfo;
        }

        public Task<IDynamicConfig> LoadAsync(string url, CancellationToken cancellationToken)
        {
            return LoadAsync(url, DynamicConfigLoadRetries, cancellationToken);
        }

        /// <summary>
        /// The token reaches the HTTP call but not TaskUtils.Run, which gets
        /// CancellationToken.None, so cancellation is detected by ThrowIfCancellationRequested
        /// after each attempt and reaches the caller as OperationCanceledException.
        /// </summary>
        async Task<IDynamicConfig> LoadAsync(string url, int retries, CancellationToken cancellationToken)
        {
            Log.Info(LogCategory.Application | LogCategory.Network | LogCategory.Init, $"Loading dynamic config: {url}");
            Stream stream = null;

            for (int i = 0; i < retries; i++)
            {
                stream = await TaskUtils.Run(() => GetConfigBytesAsync(url, cancellationToken),
                        CancellationToken.None);

                cancellationToken.ThrowIfCancellationRequested();

                if (stream != null)
                {
                    break;
                }

                cancellationToken.ThrowIfCancellationRequested();
            }

            // Null here means every attempt failed, because GetConfigBytesAsync reports failure
            // only by returning null and never throws.
            if (stream == null)
            {
                throw new InvalidOperationException("Fail to load dynamic config.");
            }

            return await TaskUtils.Run(() => CreateAndConfigure(stream), CancellationToken.None);
        }

        /// <summary>
        /// Returns a MemoryStream over the response body, or null after logging any exception,
        /// including a cancelled request; LoadAsync treats null as a failed attempt.
        /// </summary>
        async Task<Stream> GetConfigBytesAsync(string url, CancellationToken stopToken)
        {
            MemoryStream memoryStream = null;
            try
            {
                HttpRequest request = new HttpRequest(HttpMethod.Get,
                                                      url,
                                                      null,
                                                      RequestPlacement.Url,
                                                      null,
                                                      "application/x-www-form-urlencoded",
                                                      true);

                HttpResponse<byte[]> response
                    = await _httpService.GetByteArrayResponse(request, stopToken, c =>
                    {
                        c.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue
                        {
                            NoCache = true,
                            NoStore = true,
                        };
                    });

                // Reports each response to the event stream, with a failure flag and the status
                // code (0 when none), before reading the result, so failed requests are recorded
                // too.
                _eventStream.SendAsync(ApiRequestLoggingHelper.CreateApiRequestEvent(response,
                    "dynamicconfig",
                    "application/x-www-form-urlencoded",
                    !response.IsSuccessful,
                    (long)(response.StatusCode ?? 0),
                    response.GetExceptionSafe()));

                // Any exception from this point on is logged below and turns into a null return.
                byte[] configBytes = response.GetResult();
                memoryStream = new MemoryStream(configBytes);
            }
            catch (Exception e)
            {
                Log.Error(LogCategory.Application | LogCategory.Network | LogCategory.Init, $" Unable to load dynamic config.", e);
            }

            return memoryStream;
        }

        /// <summary>
        /// Each failed check throws InvalidOperationException, which LoadAsync lets propagate
        /// without another attempt; its retries cover only download failures.
        /// </summary>
        IDynamicConfig CreateAndConfigure(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (stream.Length == 0)
            {
                throw new InvalidOperationException("Empty dynamic config is not allowed");
            }

            IDynamicConfig dynamicConfig = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), stream);

            // Platform prefixes come first, followed by the client version with its dots removed;
            // for example, "1.2.3" becomes "123".
            var prefixes = new System.Collections.Generic.List<string>(3);
            prefixes.AddRange(_deviceInfo.PlatformConfigPrefixes);
            prefixes.Add(_deviceInfo.ClientVersion.Replace(".", string.Empty));

            var options = new DynamicConfigOptions
            {
                Prefixes = prefixes,
                AppVersion = new Version(_deviceInfo.ClientVersion),
                VersionComparer = VersionComparer.Weak,
                SegmentChecker = new SegmentChecker(_applicationSettings.UserSeed.Value),
            };

            dynamicConfig.Build(options);

            if (!dynamicConfig.AllKeys.Any())
            {
                throw new InvalidOperationException("Dynamic config doesn't contain any key");
            }

            string configVersion = dynamicConfig.Get<string>("config:version");
            // Rejects configs older than the client: with config "1.4" and client "1.5.0",
            // CompareTo is negative and loading fails. Version counts a missing component as
            // lower, so config "1.5" also compares below client "1.5.0".
            if (Version.Parse(configVersion).CompareTo(Version.Parse(_deviceInfo.ClientVersion)) < 0)
            {
                throw new InvalidOperationException(
                    $"Dynamic config version is not supported. Version in config: {configVersion}. Application version: {_deviceInfo.ClientVersion}");
            }

            // Only the presence of the "end" key is required; its value is not checked.
            if (!dynamicConfig.TryGet("end", out string end))
            {
                throw new InvalidOperationException("Config is missing end token");
            }

            return dynamicConfig;
        }
    }
}
