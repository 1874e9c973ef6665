using BB.Features.FeaturedSystem.Preloading;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Preloading
{
    /// <summary>
    /// Preloads the image, animation or video an image loader component shows before the feature's view is bound.
    /// </summary>
    public interface IImageLoaderComponentPreloader : IFeatureComponentPreloader<PreloadImageLoaderComponentModel>
    {
    }
}
