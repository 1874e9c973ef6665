using BB.Features.FeatureFlags;

namespace BB.Features.VipUi
{
    /// <summary>
    /// The premium-player interface and its multiplier indications, each on while its feature flag
    /// is; read from the flags on every access.
    /// </summary>
    public class VipUiSettings : IVipUiSettings
    {
        private const string VipUi = "vip_ui_enabled";
        private const string VipCreditsMultiplierIndication = "vip_credits_multiplier_indication_enabled";
        private const string VipStatusPointsMultiplierIndication = "vip_status_points_multiplier_indication_enabled";

        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public VipUiSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;
        }

        public bool IsVipUiEnabled => _featureFlagsFacade.IsFeatureEnabled(VipUi);

        public bool IsVipCreditsMultiplierIndicationEnabled => _featureFlagsFacade.IsFeatureEnabled(VipCreditsMultiplierIndication);

        public bool IsVipStatusPointsMultiplierIndicationEnabled => _featureFlagsFacade.IsFeatureEnabled(VipStatusPointsMultiplierIndication);
    }
}
