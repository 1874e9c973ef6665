/*
 * Data classes for two feature components, each keyed by its FeatureComponentName constant.
 * UsedImplicitly on the members marks fields that are set without direct references in code.
 */
using JetBrains.Annotations;

namespace BB.Features.GiftCenter.FeaturedSystem
{
    [UsedImplicitly(ImplicitUseTargetFlags.Members)]
    public class GiftChefPointsData
    {
        public const string FeatureComponentName = "chefPointsGiftAmount";
        
        public int points;
    }
    
    [UsedImplicitly(ImplicitUseTargetFlags.Members)]
    public class GiftTrsMultiplierData
    {
        public const string FeatureComponentName = "creditsGiftAmount";

        public int initial;
        public int final;
        public bool otherRewards;
        public string multiplier;
    }
}
