namespace Telrania.AdManagement
{
    public enum AdType
    {
        Interstitial,
        RewardedVideo,

        /// <summary>
        /// The names the SDK binding gives these values, which the game's video ads code uses.
        /// </summary>
        INTERSTITIAL = Interstitial,
        REWARDED_VIDEO = RewardedVideo
    }

    public enum AdState
    {
        Available,
        Unavailable,

        /// <summary>
        /// The names the SDK binding gives these values, which the game's video ads code uses.
        /// </summary>
        AVAILABLE = Available,
        UNAVAILABLE = Unavailable
    }

    /// <summary>
    /// The declaration order sets the numeric values, so adding members anywhere but the end
    /// changes how existing numbers map.
    /// </summary>
    public enum AdError
    {
        /// <summary>
        /// Failed to load any ad from waterfall of ad networks.
        /// </summary>
        NoFill,
        
        /// <summary>
        /// Failed to load ad by timeout.
        /// </summary>
        Timeout,
        
        /// <summary>
        /// Failed to load ad because of connectivity issues.
        /// </summary>
        NetworkError,

        /// <summary>
        /// Generally represents an integration/human error. Failed to show ad because it is not loaded or not configured.
        /// This value also represents invalid request to some ad networks
        /// </summary>
        InvalidRequest,

        /// <summary>
        /// Generic internal error from Pam (e.g. when calling load while showing) or one of the underlying networks.
        /// </summary>
        InternalError,

        /// <summary>
        /// Generic load error reflecting server error from some ad networks.
        /// </summary>
        ServerError,

        /// <summary>
        /// Generic load too frequently error code from some ad network providers.
        /// </summary>
        LoadTooFrequently,

        /// <summary>
        /// Failed to load ad because of no ad providers configured in waterfall for specific ad placement.
        /// </summary>
        Disabled,        
        
        /// <summary>
        /// Failed to load ad because of unknown reason.
        /// </summary>
        Unknown,
        
        /// <summary>
        /// Failed to load ad because of no ad providers configured in waterfall for specific ad placement.
        /// </summary>
        NotConfigured,
        
        /// <summary>
        /// Failed to show video error from ad network providers.
        /// </summary>
        ShowFailed,

        /// <summary>
        /// The names the SDK binding gives these values, which the game's video ads code uses.
        /// </summary>
        AD_NO_FILL = NoFill,
        AD_TIMEOUT = Timeout,
        AD_NETWORK_ERROR = NetworkError,
        AD_INVALID_REQUEST = InvalidRequest,
        AD_INTERNAL_ERROR = InternalError,
        AD_SERVER_ERROR = ServerError,
        LOAD_TOO_FREQUENTLY = LoadTooFrequently,
        DISABLED = Disabled,
        UNKNOWN = Unknown,
        NOT_CONFIGURED = NotConfigured,
        SHOW_FAILED = ShowFailed
    }

    public enum PrivacyConsent
    {
        /// <summary>
        /// The values are given explicitly, probably so they line up with the native SDK's numbers;
        /// do not renumber them.
        /// </summary>
        NonRestricted = 1,

        Restricted = 0,

        /// <summary>
        /// Privacy Consent should be set to NonRestricted or Restricted.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The consent the video ads give when the privacy policy is accepted or not.
        /// </summary>
        PrivacyPolicyAccepted = NonRestricted,
        PrivacyPolicyNotAccepted = Restricted
    }

    /// <summary>
    /// Order sets the numeric values passed with the per-network consent call.
    /// </summary>
    public enum AdNetworkType
    {
        Fan,
        AdMob,
        Unity,
        Vungle,
        AppLovin,
        IronSource
    }
}
