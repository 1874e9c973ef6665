/*
 * Captures a feature's identity as an error-reporting context, built from either the runtime
 * FeatureModel or the raw FeatureDto, and reports it under the FeaturedSystem domain.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem
{
    public class FeatureErrorContext : ErrorContextBase
    {
        public ulong feature_id;
        public ulong feature_unique_id;
        public string feature_type;
        public string name;
        public string trigger;
        public string asset;

        public override DomainCode DomainCode => DomainCode.FeaturedSystem;
        /// <summary>
        /// Combines id and name: id 42 named Daily gives "feature:42:Daily".
        /// </summary>
        public override string DomainMessage => $"feature:{feature_id}:{name}";

        public FeatureErrorContext(FeatureModel feature)
        {
            feature_id = feature.Id;
            feature_unique_id = feature.UniqueId;
            feature_type = feature.Type.ToString();
            name = feature.Name;
            trigger = feature.Trigger.ToString();
            asset = feature.Asset;
        }

        public FeatureErrorContext(FeatureDto feature)
        {
            feature_id = feature.feature_id;
            feature_unique_id = feature.feature_uid;
            // The DTO holds numeric ids, so they are cast to FeatureType and EventTrigger to get
            // readable names; a number with no matching enum member prints as the number itself.
            feature_type = ((FeatureType)feature.feature_type_id).ToString();
            name = feature.name;
            trigger = ((BB.Features.FeaturedSystem.Features.EventTrigger)feature.event_id).ToString();
            asset = feature.asset;
        }
    }
}
