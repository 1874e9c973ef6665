/*
 * Reads the remote asset map update options once from dynamic configuration into read-only
 * properties. Later configuration changes are not seen by an existing instance. Every key lives
 * under the "remote_assets_map_update:" prefix.
 */
using DynamicConfig;

namespace BB.Features.Resources.Remote.Update
{
    /// <inheritdoc />
    internal sealed class RemoteResourceUpdateSettings : IRemoteResourceUpdateSettings
    {
        #region Properties
        
        /// <inheritdoc />
        public bool UpdateEnabled { get; }
        
        /// <inheritdoc />
        public bool AddProcessingEnabled { get; }
        
        /// <inheritdoc />
        public bool UpdateProcessingEnabled { get; }
        
        /// <inheritdoc />
        public bool RemoveProcessingEnabled { get; }
        
        /// <inheritdoc />
        public bool ForceDownloadMap { get; }
        
        /// <inheritdoc />
        public int PollingIntervalMilliseconds { get; }
        
        /// <inheritdoc />
        public int ResourceErrorCount { get; }
        
        /// <inheritdoc />
        public int ResourceErrorIntervalMilliseconds { get; }
        
        /// <inheritdoc />
        public int UpdateWaitTimeoutMilliseconds { get; }

        #endregion

        #region Ctor

        public RemoteResourceUpdateSettings(IDynamicConfig dynamicConfig)
        {
            // This flag gates both the start of polling and each updater cycle; the updater
            // returns at once when it is false.
            UpdateEnabled = dynamicConfig.Get<bool>("remote_assets_map_update:enabled");
            // The add, update and remove flags each switch one step of change processing, so any
            // of them can be turned off alone.
            AddProcessingEnabled = dynamicConfig.Get<bool>("remote_assets_map_update:add_processing_enabled");
            UpdateProcessingEnabled = dynamicConfig.Get<bool>("remote_assets_map_update:update_processing_enabled");
            RemoveProcessingEnabled = dynamicConfig.Get<bool>("remote_assets_map_update:remove_processing_enabled");
            // When true, the map is downloaded and processed even if the version check finds no
            // update is required.
            ForceDownloadMap = dynamicConfig.Get<bool>("remote_assets_map_update:force_download_map");
            // The polling interval is the pause between cycles. The update wait timeout limits how
            // long one update waits for the update lock.
            PollingIntervalMilliseconds = dynamicConfig.Get<int>("remote_assets_map_update:polling_interval_ms");
            ResourceErrorCount = dynamicConfig.Get<int>("remote_assets_map_update:resource_error_count");
            ResourceErrorIntervalMilliseconds =
                dynamicConfig.Get<int>("remote_assets_map_update:resource_error_interval_ms");
            UpdateWaitTimeoutMilliseconds =
                dynamicConfig.Get<int>("remote_assets_map_update:update_wait_timeout_ms");
        }

        #endregion
    }
}
