/*
 * Immutable wrapper around a feature's deep link string.
 */
namespace BB.Features.FeaturedSystem.Features.Model
{
    public class DeepLinkFeatureData
    {
        public readonly string DeepLink;

        public DeepLinkFeatureData(string deepLink)
        {
            DeepLink = deepLink;
        }
    }
}
