/*
 * Reads the reward settings from dynamic configuration and the server session once, at
 * construction, and serves as the client's initialization parameters. The feature is enabled only
 * when both the config flag and the session's active flag are true. Timeout and refresh interval
 * fall back to 5 and 300 seconds when their keys are absent.
 */
namespace BB.Features.OneReward
{
    using System;
    
    using BB.Features.Communication;

    using global::DynamicConfig;

    public class OneRewardServiceSettings : IOneRewardInitializationParams
    {
        private const int DefaultUpdateTimeoutSeconds = 5;
        private const int DefaultUpdateIntervalSeconds = 300;

        public readonly bool Enabled;
        public readonly TimeSpan UpdateTimeout;
        public readonly TimeSpan UpdateInterval;
        public readonly OneRewardTier InitialTier;
        public readonly StatusModel[] DefaultStatusModels;
        /// <summary>
        /// Fixed currency, not read from configuration.
        /// </summary>
        public string Currency { get; } = "USD";

        public OneRewardServiceSettings(IDynamicConfig dynamicConfig, ServerSession serverSession)
        {
            Enabled = dynamicConfig.Get<bool>("one_reward:enabled") && serverSession.OneRewardInfo.Active;

            // If TryGet fails the default is used; a value that is present is taken as given, in
            // whole seconds.
            if (!dynamicConfig.TryGet<int>("one_reward:update_timeout_seconds", out var timeout))
            {
                timeout = DefaultUpdateTimeoutSeconds;
            }

            UpdateTimeout = TimeSpan.FromSeconds(timeout);

            if (!dynamicConfig.TryGet<int>("one_reward:update_interval_seconds", out var interval))
            {
                interval = DefaultUpdateIntervalSeconds;
            }

            UpdateInterval = TimeSpan.FromSeconds(interval);

            ApplicationKey = serverSession.OneRewardInfo.AppKey;
            BaseUrl = serverSession.OneRewardInfo.BaseUrl;
            InitialTier = serverSession.OneRewardInfo.Tier;
            SessionId = serverSession.SessionId;
            UserId = serverSession.UserId.ToString();
            // The numeric user and platform ids are converted to strings for the client.
            PlatformId = serverSession.OneRewardInfo.Platform.ToString();
            // These become the Statuses the service returns while it is in maintenance.
            DefaultStatusModels = serverSession.OneRewardInfo.TierInfos;
        }

        public string ApplicationKey { get; }
        public string BaseUrl { get; }
        public string SessionId { get; }
        public string UserId { get; }
        public string PlatformId { get; }
    }
}
