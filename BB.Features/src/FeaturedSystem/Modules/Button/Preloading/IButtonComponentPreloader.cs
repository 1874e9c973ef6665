using BB.Features.FeaturedSystem.Preloading;

namespace BB.Features.FeaturedSystem.Modules.Button.Preloading
{
    /// <summary>
    /// Preloads what a button component's actions need before the feature's view is bound.
    /// </summary>
    public interface IButtonComponentPreloader : IFeatureComponentPreloader<PreloadButtonComponentModel>
    {
    }
}
