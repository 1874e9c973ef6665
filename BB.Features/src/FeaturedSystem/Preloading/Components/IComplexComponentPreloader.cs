using BB.Features.FeaturedSystem.Preloading;
using BB.Features.FeaturedSystem.Preloading.Models;

namespace BB.Features.FeaturedSystem.Preloading.Components
{
    /// <summary>
    /// Preloads what a complex component's children need before the feature's view is bound.
    /// </summary>
    public interface IComplexComponentPreloader : IFeatureComponentPreloader<PreloadComplexComponentModel>
    {
    }
}
