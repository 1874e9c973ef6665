/*
 * Mutable container for extra feature data, holding the deep link data.
 */
namespace BB.Features.FeaturedSystem.Features.Model
{
    public class FeatureData
    {
        public DeepLinkFeatureData DeepLinkData;
    }
}
