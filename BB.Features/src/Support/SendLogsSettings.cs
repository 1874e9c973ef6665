/*
 * Replaces the default send-logs timeout with the value read from dynamic config at construction.
 */
using DynamicConfig;

namespace BB.Features.Support
{
    public class SendLogsSettings : DefaultSendLogsSettings
    {
        public SendLogsSettings(IDynamicConfig dynamicConfig)
        {
            TimeoutMs = dynamicConfig.Get<int>("logging:send_device_log_timeout_ms");
        }
    }
}
