/*
 * Result produced by Inject. Closed is always false, and it carries the given feature and the
 * preserve flag unchanged.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem.Controller
{
    public class FeatureControllerInjectResult : FeatureControllerResult
    {
        public readonly FeatureModel Feature;

        public readonly bool Preserve;

        public FeatureControllerInjectResult(FeatureModel feature, bool preserve) : base(false)
        {
            Feature = feature;
            Preserve = preserve;
        }
    }
}
