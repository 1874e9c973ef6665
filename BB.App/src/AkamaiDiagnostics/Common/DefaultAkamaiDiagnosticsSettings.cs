using BB.Features.Settings;

namespace BB.App.AkamaiDiagnostics.Common
{
    public class DefaultAkamaiDiagnosticsSettings : IAkamaiDiagnosticsSettings
    {
        private readonly ApplicationSettings _applicationSettings;

        public DefaultAkamaiDiagnosticsSettings(ApplicationSettings applicationSettings)
        {
            _applicationSettings = applicationSettings;
        }

        /// <summary>
        /// Reads Value on every access, so the flag is not captured at construction.
        /// </summary>
        public bool IsEnabled => _applicationSettings.AkamaiDiagnosticsEnabled.Value;
        /// <summary>
        /// A new array is built on every read, so a caller that changes it does not affect later
        /// readers.
        /// </summary>
        public string[] RequestPragmaHeaders => new[]
        {
            "akamai-x-cache-on",
            "akamai-x-cache-remote-on",
            "akamai-x-check-cacheable",
            "akamai-x-get-cache-key",
            "akamai-x-get-extracted-values",
            "akamai-x-get-ssl-client-session-id",
            "akamai-x-get-true-cache-key",
            "akamai-x-serial-no",
            "akamai-x-get-request-id",
            "akamai-x-get-nonces",
            "akamai-x-get-client-ip",
            "akamai-x-feo-trace"
        };
        public string InfoServerUrl => "http://diagnostics-cdn.example";
    }
}
