/*
 * Read-only video ads configuration made of flags, identifiers, the ads base URL, a millisecond
 * wait and nested CCPA settings, plus an event raised when feature availability changes.
 */
using System;

using BB.Features.VideoAds.Ccpa.Common;

namespace BB.Features.VideoAds
{
    public interface IVideoAdsSettings
    {
        event Action FeatureAvailabilityChanged;

        bool FeatureEnabled { get; }

        bool DebugLogEnabled { get; }

        bool AdsPreloadingEnabled { get; }

        string AppId { get; }

        string VideoAdsBaseUrl { get; }

        int RewardingMessagesWaitingTimeMs { get; }

        ICcpaSettings CcpaSettings { get; }
    }
}
