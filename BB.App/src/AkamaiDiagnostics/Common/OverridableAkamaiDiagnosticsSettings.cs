/*
 * Diagnostics settings read once from dynamic config at construction, so later config changes do
 * not reach this instance.
 */
using DynamicConfig;

namespace BB.App.AkamaiDiagnostics.Common
{
    public class OverridableAkamaiDiagnosticsSettings : IAkamaiDiagnosticsSettings
    {
        public OverridableAkamaiDiagnosticsSettings(IDynamicConfig dynamicConfig)
        {
            // A missing or unreadable key leaves diagnostics disabled.
            IsEnabled = dynamicConfig.TryGet<bool>("akamai_diagnostics:enabled", out var isEnabled) && isEnabled;

            RequestPragmaHeaders = dynamicConfig.GetArrayOf<string>("akamai_diagnostics:request_pragma_headers");
            // A missing URL becomes null, which makes the server info command do nothing.
            InfoServerUrl = dynamicConfig.TryGet<string>("akamai_diagnostics:info_server_url", out var url)
                ? url
                : null;
        }

        public bool IsEnabled { get; }
        public string[] RequestPragmaHeaders { get; }
        public string InfoServerUrl { get; }
    }
}
