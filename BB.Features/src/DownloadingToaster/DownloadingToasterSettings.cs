/*
 * Reads the download toaster options from dynamic config once, at construction.
 */
using DynamicConfig;

namespace BB.Features.DownloadingToaster
{
    public class DownloadingToasterSettings
    {
        public readonly bool Enabled;
        public readonly int BufferTimeMs;
        public readonly string Message;


        public DownloadingToasterSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("remote_assets_download_toaster:enabled");
            
            // When the toaster is disabled, the other keys are not read, so BufferTimeMs stays 0
            // and Message stays null.
            if (!Enabled)
                return;

            BufferTimeMs = dynamicConfig.Get<int>("remote_assets_download_toaster:buffer_time_ms");
            
            Message = dynamicConfig.Get<string>("remote_assets_download_toaster:message");
        }
    }
}
