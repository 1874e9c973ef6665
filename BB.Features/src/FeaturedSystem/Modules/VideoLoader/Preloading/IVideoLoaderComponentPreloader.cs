using BB.Features.FeaturedSystem.Preloading;

namespace BB.Features.FeaturedSystem.Modules.VideoLoader.Preloading
{
    /// <summary>
    /// Preloads the video a video loader component plays before the feature's view is bound.
    /// </summary>
    public interface IVideoLoaderComponentPreloader : IFeatureComponentPreloader<PreloadVideoLoaderComponentModel>
    {
    }
}
