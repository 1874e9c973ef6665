/*
 * Pairs a placement name with an availability flag, both read-only. The constructor takes the flag
 * first.
 */
namespace BB.Features.VideoAds.SdkProxy
{
    public class VideoAdsSdkStateChangedEventModel
    {
        public readonly string PlacementName;
        
        public readonly bool IsAvailable;

        public VideoAdsSdkStateChangedEventModel(bool isAvailable, string placementName)
        {
            IsAvailable = isAvailable;
            PlacementName = placementName;
        }
    }
}
